/*
 * Lists the assignments of recurring obligations to customers, with the user in charge when there
 * is one. The rows are sorted by customer name, then obligation name, and the finished DTO's
 * Normaliza is called before it is returned.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists who is in charge of each recurring obligation of each customer.
    /// </summary>
    public class AtribuicoesDeObrigacoesReader : BasicReader
    {
        public AtribuicoesDeObrigacoesDTO ListaAtribuicoesDeObrigacoesRecorrentes()
        {
            // The left join on the user keeps unassigned obligations, with NomeDoUsuario null. The
            // where clause makes IsObrigacaoRecorrente true on every row returned. A missing
            // obligation or customer row drops the assignment.
            var itens = from atribuicao in Db.GetTable<ClienteObrigacao>()
                        join obrigacao in Db.GetTable<Obrigacao>() on atribuicao.IdObrigacao equals obrigacao.Id
                        join cliente in Db.GetTable<ClienteFornecedorEntity>() on atribuicao.IdCliente equals cliente.Id
                        join usuario in Db.GetTable<UsuarioEntity>() on atribuicao.IdUsuario equals usuario.Id into usuarios
                        from usuario in usuarios.DefaultIfEmpty()
                        where obrigacao.Recorrente
                        orderby cliente.Nome, obrigacao.Nome
                        select new AtribuicoesDeObrigacoesDTO.Item
                        {
                            // CnpjCpfDoCliente is the CNPJ when it is neither null nor empty, and
                            // otherwise the CPF, which may itself be null or empty.
                            IdClienteObrigacao = atribuicao.Id,
                            IdObrigacao = atribuicao.IdObrigacao,
                            IdCliente = atribuicao.IdCliente,
                            IdUsuario = atribuicao.IdUsuario,
                            IsObrigacaoRecorrente = obrigacao.Recorrente,
                            NomeDaObrigacao = obrigacao.Nome,
                            NomeDoCliente = cliente.Nome,
                            CnpjCpfDoCliente = cliente.Cnpj != null && cliente.Cnpj != "" ? cliente.Cnpj : cliente.Cpf,
                            NomeDoUsuario = usuario.Nome
                        };
            // The query runs here; Normaliza then works on the loaded items.
            var dto = new AtribuicoesDeObrigacoesDTO { Itens = itens.ToList() };
            dto.Normaliza();
            return dto;
        }
    }
}
