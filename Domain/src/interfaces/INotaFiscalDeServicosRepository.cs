/*
 * Declares NotaFiscalDeServicosBO persistence: lookup, list by ids, save, and
 * ConsultaUltimoNumeroDeNota, which takes both an idEmpresa and a serie string.
 */
using System.Collections.Generic;
using Domain.Servicos;

namespace Domain.interfaces
{
    public interface INotaFiscalDeServicosRepository
    {
        NotaFiscalDeServicosBO ConsultaNota(int id);
        int ConsultaUltimoNumeroDeNota(int idEmpresa, string serie);
        List<NotaFiscalDeServicosBO> ListaNotas(IEnumerable<int> idsDasNotas);
        void Salva(NotaFiscalDeServicosBO notaBO);
    }
}
