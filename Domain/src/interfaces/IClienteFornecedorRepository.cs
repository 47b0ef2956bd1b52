/*
 * Declares the storage contract for ClienteFornecedorBO, with lookups by id, by CNPJ alone, or by
 * cnpj, cpf and inscricaoEstadual together, and Exclui and Salva in single and batch forms.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IClienteFornecedorRepository
    {
        ClienteFornecedorBO Consulta(int idFornecedor);
        ClienteFornecedorBO ConsultaPeloCnpj(string cnpjDoFornecedor);
        ClienteFornecedorBO ConsultaPeloCnpjCpfInscricaoEstadual(string cnpj, string cpf, string inscricaoEstadual);
        void Exclui(IEnumerable<int> idsDeClientesFornecedoresAExcluir);
        void ExcluiClienteFornecedor(int idClienteFornecedor);
        /// <summary>
        /// The parameterless overload takes no filter, unlike the id-set overload below it.
        /// </summary>
        List<ClienteFornecedorBO> ListaClientesFornecedores();
        List<ClienteFornecedorBO> ListaClientesFornecedores(IEnumerable<int> idsFornecedores);
        void Salva(ClienteFornecedorBO fornecedor);
        void Salva(IEnumerable<ClienteFornecedorBO> clientesFornecedores);
    }
}
