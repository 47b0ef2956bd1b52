/*
 * Keeps one register for customers, suppliers and employees, with IsCliente, IsFornecedor and
 * IsFuncionario telling the roles apart. Reads go through one shared projection into
 * ClienteFornecedorBO and can be filtered by id, id list, CNPJ or CNPJ/CPF plus state
 * registration. Saves and deletes only queue work on the Db context from RepositoryBase, which the
 * caller must submit. Saving always copies the BO's fields with adapta and then attaches the BO's
 * EntityChanged handler to the row.
 */
using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Customers, suppliers and employees (one register for the three).
    /// </summary>
    public class ClienteFornecedorRepository : RepositoryBase, IClienteFornecedorRepository
    {
        /// <summary>
        /// Both this projection and adapta list the register's fields. A new column must be added
        /// to both, or it will not round-trip between the BO and the row.
        /// </summary>
        private IQueryable<ClienteFornecedorBO> Query
        {
            get
            {
                return from e in Db.GetTable<ClienteFornecedorEntity>()
                       select new ClienteFornecedorBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           NomeFantasia = e.NomeFantasia,
                           Juridica = e.Juridica,
                           Cnpj = e.Cnpj,
                           Cpf = e.Cpf,
                           Rg = e.Rg,
                           InscricaoEstadual = e.InscricaoEstadual,
                           Logradouro = e.Logradouro,
                           Numero = e.Numero,
                           Complemento = e.Complemento,
                           IdMunicipio = e.IdMunicipio,
                           Cep = e.Cep,
                           Email = e.Email,
                           EmailNotificacaoPagamentos = e.EmailNotificacaoPagamentos,
                           Telefone = e.Telefone,
                           Fax = e.Fax,
                           Telefone1 = e.Telefone1,
                           Telefone2 = e.Telefone2,
                           IsCliente = e.IsCliente,
                           IsFornecedor = e.IsFornecedor,
                           IsFuncionario = e.IsFuncionario,
                           Ativo = e.Ativo,
                           IdContaCliente = e.IdContaCliente,
                           IdContaFornecedor = e.IdContaFornecedor,
                           IdContaFuncionario = e.IdContaFuncionario,
                           Bairro = e.Bairro,
                           InscricaoMunicipal = e.InscricaoMunicipal,
                           FormaDeLancamentoDosRebates = e.FormaDeLancamentoDosRebates,
                           PercentagemDeRebateMateriais = e.PercentagemDeRebateMateriais,
                           PercentagemDeRebateServicos = e.PercentagemDeRebateServicos,
                           IdModeloNFServicos = e.IdModeloNFServicos,
                           TaxaDeAdministracao = e.TaxaDeAdministracao,
                           FormaDeCobranca = e.FormaDeCobranca,
                           IdContaDeReceita = e.IdContaDeReceita,
                           IdUnidadeDeNegocio = e.IdUnidadeDeNegocio,
                           EmailNFe = e.EmailNFe,
                           CodigoIsoDoPais = e.CodigoIsoDoPais,
                           IsProtestar = e.IsProtestar,
                           DiasProtesto = e.DiasProtesto,
                           IsEnvioAutomaticoNFSe = e.IsEnvioAutomaticoNFSe,
                           InscricaoSuframa = e.InscricaoSuframa,
                           DataDaUltimaRevisao = e.DataDaUltimaRevisao
                       };
            }
        }

        /// <summary>
        /// Null when there is no such cliente/fornecedor.
        /// </summary>
        public ClienteFornecedorBO Consulta(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public List<ClienteFornecedorBO> ListaClientesFornecedores()
        {
            // Returns the whole register, every role and inactive rows included, sorted by Nome.
            return Query.OrderBy(e => e.Nome).ToList();
        }

        public void Salva(ClienteFornecedorBO bo)
        {
            var table = Db.GetTable<ClienteFornecedorEntity>();

            // Id 0 means a new register: adapta fills a fresh row before it is queued for insert.
            // Any other Id must match a stored row, or an Exception is thrown.
            if (bo.Id == 0)
            {
                var entity = new ClienteFornecedorEntity(); adapta(bo, entity);
                // The handler is attached only after adapta has run, so the BO is not told of the
                // values just copied, only of later changes on the row.
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                // Nothing is copied or queued when the row is missing.
                if (entity == null) throw new Exception("Registro de cliente/fornecedor não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        public void ExcluiClienteFornecedor(int id)
        {
            var table = Db.GetTable<ClienteFornecedorEntity>();
            // Unlike Exclui, this throws when the id has no row instead of silently deleting
            // nothing.
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Registro de cliente/fornecedor não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public List<ClienteFornecedorBO> ListaClientesFornecedores(IEnumerable<int> idsClientesFornecedores)
        {
            // The list becomes a membership filter, so duplicate ids return the row once. An empty
            // list returns an empty list, and the result is sorted by Nome, not in the order of
            // the ids.
            var ids = idsClientesFornecedores.ToList();
            return Query.Where(e => ids.Contains(e.Id)).OrderBy(e => e.Nome).ToList();
        }

        /// <summary>
        /// The first one with this CNPJ; null when there is none.
        /// </summary>
        public ClienteFornecedorBO ConsultaPeloCnpj(string cnpj)
        {
            // When several rows share the CNPJ, ordering by Id makes the oldest (lowest Id) the
            // one returned.
            return Query.Where(e => e.Cnpj == cnpj).OrderBy(e => e.Id).FirstOrDefault();
        }

        /// <summary>
        /// The one with this CNPJ (or, for a person, this CPF) and this state registration; null
        /// when there is none.
        /// </summary>
        public ClienteFornecedorBO ConsultaPeloCnpjCpfInscricaoEstadual(string cnpj, string cpf, string inscricaoEstadual)
        {
            // When cnpj is null or empty, the match is made on Cpf instead. For example, cnpj ""
            // with cpf c and registration r finds rows whose Cpf is c and InscricaoEstadual is r,
            // while a non-empty cnpj ignores cpf entirely. Ties go to the lowest Id.
            return Query.Where(e => (string.IsNullOrEmpty(cnpj) ? e.Cpf == cpf : e.Cnpj == cnpj) && e.InscricaoEstadual == inscricaoEstadual).OrderBy(e => e.Id).FirstOrDefault();
        }

        public void Salva(IEnumerable<ClienteFornecedorBO> clientesFornecedores)
        {
            // Each BO is queued in turn through Salva. If one has an unknown Id, the Exception
            // stops the loop, and the ones before it stay queued on the context.
            foreach (var clienteFornecedor in clientesFornecedores) Salva(clienteFornecedor);
        }

        public void Exclui(IEnumerable<int> idsClientesFornecedores)
        {
            // Ids with no row are skipped without error, and an empty list deletes nothing.
            var ids = idsClientesFornecedores.ToList();
            var table = Db.GetTable<ClienteFornecedorEntity>();
            table.DeleteAllOnSubmit(table.Where(e => ids.Contains(e.Id)).ToList());
        }

        /// <summary>
        /// Copies every editable field from BO to row, leaving Id alone. Both branches of Salva use
        /// it, so inserts and updates write the same set of columns.
        /// </summary>
        private void adapta(ClienteFornecedorBO bo, ClienteFornecedorEntity entity)
        {
            entity.Nome = bo.Nome;
            entity.NomeFantasia = bo.NomeFantasia;
            entity.Juridica = bo.Juridica;
            entity.Cnpj = bo.Cnpj;
            entity.Cpf = bo.Cpf;
            entity.Rg = bo.Rg;
            entity.InscricaoEstadual = bo.InscricaoEstadual;
            entity.Logradouro = bo.Logradouro;
            entity.Numero = bo.Numero;
            entity.Complemento = bo.Complemento;
            entity.IdMunicipio = bo.IdMunicipio;
            entity.Cep = bo.Cep;
            entity.Email = bo.Email;
            entity.EmailNotificacaoPagamentos = bo.EmailNotificacaoPagamentos;
            entity.Telefone = bo.Telefone;
            entity.Fax = bo.Fax;
            entity.Telefone1 = bo.Telefone1;
            entity.Telefone2 = bo.Telefone2;
            entity.IsCliente = bo.IsCliente;
            entity.IsFornecedor = bo.IsFornecedor;
            entity.IsFuncionario = bo.IsFuncionario;
            entity.Ativo = bo.Ativo;
            entity.IdContaCliente = bo.IdContaCliente;
            entity.IdContaFornecedor = bo.IdContaFornecedor;
            entity.IdContaFuncionario = bo.IdContaFuncionario;
            entity.Bairro = bo.Bairro;
            entity.InscricaoMunicipal = bo.InscricaoMunicipal;
            entity.FormaDeLancamentoDosRebates = bo.FormaDeLancamentoDosRebates;
            entity.PercentagemDeRebateMateriais = bo.PercentagemDeRebateMateriais;
            entity.PercentagemDeRebateServicos = bo.PercentagemDeRebateServicos;
            entity.IdModeloNFServicos = bo.IdModeloNFServicos;
            entity.TaxaDeAdministracao = bo.TaxaDeAdministracao;
            entity.FormaDeCobranca = bo.FormaDeCobranca;
            entity.IdContaDeReceita = bo.IdContaDeReceita;
            entity.IdUnidadeDeNegocio = bo.IdUnidadeDeNegocio;
            entity.EmailNFe = bo.EmailNFe;
            entity.CodigoIsoDoPais = bo.CodigoIsoDoPais;
            entity.IsProtestar = bo.IsProtestar;
            entity.DiasProtesto = bo.DiasProtesto;
            entity.IsEnvioAutomaticoNFSe = bo.IsEnvioAutomaticoNFSe;
            entity.InscricaoSuframa = bo.InscricaoSuframa;
            entity.DataDaUltimaRevisao = bo.DataDaUltimaRevisao;
            // The TimeStamp pair goes to Copia in the order BO first, row second.
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
