/*
 * Declares the storage contract for EmpresaBO, with normal and SemUsarCache lookups, listing by
 * unformatted CNPJ/CPF, and permitted-empresa listings returned as objects, filtered by ids, or as
 * bare ids.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IEmpresaRepository
    {
        EmpresaBO ConsultaEmpresa(int idEmpresa);
        EmpresaBO ConsultaEmpresaSemUsarCache(int id);
        void ExcluiEmpresa(int idEmpresa);
        List<EmpresaBO> ListaEmpresas();
        List<EmpresaBO> ListaEmpresasPeloCnpjCpf(string cnpjCpfSemFormatacao);
        List<EmpresaBO> ListaEmpresasPermitidas();
        List<EmpresaBO> ListaEmpresasPermitidas(IEnumerable<int> idsEmpresas);
        List<int> ListaIdsDasEmpresasPermitidas();
        void SalvaEmpresa(EmpresaBO empresa);
    }
}
