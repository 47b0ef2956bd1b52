/*
 * Reads customer and supplier registrations as DTOs through one shared projection, which each
 * method narrows or sorts before it runs against the database. The lenders list takes two round
 * trips: first the distinct supplier ids on financing contracts, then the registrations with those
 * ids.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Keeps no state of its own; each call builds a fresh query from Db, so results reflect the
    /// table at the time of the call.
    /// </summary>
    public class ClienteFornecedorReader : BasicReader
    {
        /// <summary>
        /// Every customer and supplier, by name.
        /// </summary>
        public List<ClienteFornecedorDTO> ListaClientesFornecedores()
        {
            // Orders by Nome only, so registrations with equal names come back in whatever order
            // the database returns them.
            return QueryClientesFornecedores.OrderBy(c => c.Nome).ToList();
        }

        /// <summary>
        /// The registrations marked as customers, active or not, by name.
        /// </summary>
        public List<ClienteFornecedorDTO> ListaClientes()
        {
            // Filters on IsCliente alone. Ativo is not checked, and a registration that is also a
            // supplier or an employee still appears.
            return QueryClientesFornecedores.Where(c => c.IsCliente).OrderBy(c => c.Nome).ToList();
        }

        /// <summary>
        /// Null when there is no such registration.
        /// </summary>
        public ClienteFornecedorDTO ConsultaClienteFornecedor(int idClienteFornecedor)
        {
            // There is no ordering, so if several rows matched, FirstOrDefault would return
            // whichever one the database gives first.
            return QueryClientesFornecedores.FirstOrDefault(c => c.Id == idClienteFornecedor);
        }

        /// <summary>
        /// The lenders (cedentes) of the financing contracts, by name.
        /// </summary>
        public List<ClienteFornecedorDTO> ListaCedentesDeFinanciamentos()
        {
            // The ids are loaded into a list so that the next query can send them as a list of
            // values for Contains. Distinct keeps a supplier with many contracts from repeating in
            // that list.
            var ids = Db.GetTable<ContratoDeFinanciamentoEntity>().Select(c => c.IdFornecedor).Distinct().ToList();
            // A contract's supplier id with no registration is absent from the result, and no
            // error is raised.
            return QueryClientesFornecedores.Where(c => ids.Contains(c.Id)).OrderBy(c => c.Nome).ToList();
        }

        /// <summary>
        /// A private, composable query: callers add Where, OrderBy or FirstOrDefault before it
        /// runs, so filtering happens in the database and not after loading every row.
        /// </summary>
        IQueryable<ClienteFornecedorDTO> QueryClientesFornecedores
        {
            get
            {
                return from c in Db.GetTable<ClienteFornecedorEntity>()
                       select new ClienteFornecedorDTO
                       {
                           // Copies each column one to one. A new column on the entity or the DTO
                           // must be added here, or every method in this class leaves it unset.
                           Id = c.Id,
                           Nome = c.Nome,
                           NomeFantasia = c.NomeFantasia,
                           Juridica = c.Juridica,
                           Cnpj = c.Cnpj,
                           Cpf = c.Cpf,
                           Rg = c.Rg,
                           InscricaoEstadual = c.InscricaoEstadual,
                           Logradouro = c.Logradouro,
                           Numero = c.Numero,
                           Complemento = c.Complemento,
                           IdMunicipio = c.IdMunicipio,
                           Cep = c.Cep,
                           Email = c.Email,
                           EmailNotificacaoPagamentos = c.EmailNotificacaoPagamentos,
                           Telefone = c.Telefone,
                           Fax = c.Fax,
                           IsCliente = c.IsCliente,
                           IsFornecedor = c.IsFornecedor,
                           IsFuncionario = c.IsFuncionario,
                           Ativo = c.Ativo,
                           IdContaCliente = c.IdContaCliente,
                           IdContaFornecedor = c.IdContaFornecedor,
                           IdContaFuncionario = c.IdContaFuncionario,
                           Bairro = c.Bairro,
                           InscricaoMunicipal = c.InscricaoMunicipal,
                           FormaDeLancamentoDosRebates = c.FormaDeLancamentoDosRebates,
                           PercentagemDeRebateMateriais = c.PercentagemDeRebateMateriais,
                           PercentagemDeRebateServicos = c.PercentagemDeRebateServicos,
                           IdModeloNFServicos = c.IdModeloNFServicos,
                           TaxaDeAdministracao = c.TaxaDeAdministracao,
                           FormaDeCobranca = c.FormaDeCobranca,
                           IdContaDeReceita = c.IdContaDeReceita,
                           IdUnidadeDeNegocio = c.IdUnidadeDeNegocio,
                           EmailNFe = c.EmailNFe,
                           IsProtestar = c.IsProtestar,
                           DiasProtesto = c.DiasProtesto,
                           IsEnvioAutomaticoNFSe = c.IsEnvioAutomaticoNFSe,
                           InscricaoSuframa = c.InscricaoSuframa,
                           DataDaUltimaRevisao = c.DataDaUltimaRevisao
                       };
            }
        }
    }
}
