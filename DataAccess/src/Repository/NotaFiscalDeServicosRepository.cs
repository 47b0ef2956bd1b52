/*
 * Reads service invoices with four kinds of child rows (items, taxes, revenues and reimbursements)
 * and saves them back, so the stored children match the business object. ListaNotas fetches the
 * invoices and then each child kind with one query apiece, and attaches children by invoice id;
 * ConsultaNota is the single-id case. Salva fills the invoice entity through adapta and submits at
 * once only when the invoice is new, so its generated Id exists. It then runs sincroniza once per
 * child kind, which deletes, inserts or updates rows stamped with that Id. Apart from that first
 * insert, writes wait for the caller's SubmitChanges.
 */
using DataAccess.Entity;
using Domain.Servicos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Service invoices with their items, taxes (ImpostoDeNota rows of type "Serviços"), revenue
    /// split and reimbursements. Saving queues the writes (a new invoice is written at once, so its
    /// children receive its id); the caller submits.
    /// </summary>
    public class NotaFiscalDeServicosRepository : RepositoryBase, INotaFiscalDeServicosRepository
    {
        /// <summary>
        /// Tax rows live in a table shared by kinds of invoice. This value restricts reads and
        /// deletes to service invoices, and it is stamped on every tax row saved here.
        /// </summary>
        private const string TipoDeNota = "Serviços";

        /// <summary>
        /// Null when there is no such invoice.
        /// </summary>
        public NotaFiscalDeServicosBO ConsultaNota(int id)
        {
            // Goes through ListaNotas, so a single invoice is built the same way with all its
            // children.
            return ListaNotas(new[] { id }).FirstOrDefault();
        }

        /// <summary>
        /// The highest number of the company's invoices in the series; 0 when there is none.
        /// </summary>
        public int ConsultaUltimoNumeroDeNota(int idEmpresa, string serie)
        {
            // The cast to int? makes Max of an empty set null instead of throwing, and ?? turns
            // that into 0. Example: the company has numbers 3 and 7 in this series and 12 in
            // another; the result is 7.
            return Db.GetTable<NotaFiscalDeServicosEntity>().Where(n => n.IdEmpresa == idEmpresa && n.Serie == serie)
                .Select(n => (int?)n.NumeroDaNota).Max() ?? 0;
        }

        /// <summary>
        /// The invoices of the given ids, each with its items, taxes, revenues and reimbursements.
        /// </summary>
        public List<NotaFiscalDeServicosBO> ListaNotas(IEnumerable<int> idsDasNotas)
        {
            // Repeated ids are dropped. Five queries run whatever the number of invoices: the
            // headers, then each child kind filtered by the same ids.
            var ids = idsDasNotas.Distinct().ToList();
            // Invoices come back ordered by Id, not in the order the ids were given.
            var notas = (from nota in Db.GetTable<NotaFiscalDeServicosEntity>()
                         where ids.Contains(nota.Id)
                         orderby nota.Id
                         select new NotaFiscalDeServicosBO
                         {
                             Id = nota.Id,
                             TimeStamp = nota.TimeStamp,
                             IdCfop = nota.IdCfop,
                             IdEmpresa = nota.IdEmpresa,
                             IdCliente = nota.IdCliente,
                             Serie = nota.Serie,
                             NumeroDaNota = nota.NumeroDaNota,
                             CodigoDeVerificacao = nota.CodigoDeVerificacao,
                             DataDeEmissao = nota.DataDeEmissao,
                             DataDeVencimento = nota.DataDeVencimento,
                             CondicoesDePagamento = nota.CondicoesDePagamento,
                             ValorTotalDosServicos = nota.ValorTotalDosServicos,
                             ValorImpostosRetidos = nota.ValorImpostosRetidos,
                             ValorTotalLiquido = nota.ValorTotalLiquido,
                             DataDoCancelamento = nota.DataDoCancelamento,
                             NumeroDoRPS = nota.NumeroDoRPS,
                             IdLoteDeRPS = nota.IdLoteDeRPS,
                             IdAnoAgricola = nota.IdAnoAgricola,
                             DiscriminacaoDosServicos = nota.DiscriminacaoDosServicos,
                             DataDeReferencia = nota.DataDeReferencia,
                             NomeDoCliente = nota.NomeDoCliente,
                             NomeFantasiaDoCliente = nota.NomeFantasiaDoCliente,
                             EnderecoDoCliente = nota.EnderecoDoCliente,
                             CepDoCliente = nota.CepDoCliente,
                             MunicipioDoCliente = nota.MunicipioDoCliente,
                             EstadoDoCliente = nota.EstadoDoCliente,
                             EmailDoCliente = nota.EmailDoCliente,
                             CnpjCpfDoCliente = nota.CnpjCpfDoCliente,
                             InscricaoEstadualDoCliente = nota.InscricaoEstadualDoCliente,
                             ValorDeducoes = nota.ValorDeducoes,
                             ValorDescontoIncondicionado = nota.ValorDescontoIncondicionado,
                             ValorDescontoCondicionado = nota.ValorDescontoCondicionado,
                             ValorDoReembolso = nota.ValorDoReembolso,
                             ValorTotalDaNota = nota.ValorTotalDaNota,
                             ModoDeDescricaoDosServicos = nota.ModoDeDescricaoDosServicos,
                             NaturezaTributacaoMunicipal = nota.NaturezaTributacaoMunicipal,
                             OptanteSimplesNacional = nota.OptanteSimplesNacional,
                             IncentivadorCultural = nota.IncentivadorCultural,
                             IdRegimeTributacaoMunicipal = nota.IdRegimeTributacaoMunicipal,
                             IdServicoISS = nota.IdServicoISS,
                             NumeroDoEnderecoDoCliente = nota.NumeroDoEnderecoDoCliente,
                             ComplementoDoEnderecoDoCliente = nota.ComplementoDoEnderecoDoCliente,
                             BairroDoCliente = nota.BairroDoCliente,
                             CodigoDoIbgeDoMunicipioDoCliente = nota.CodigoDoIbgeDoMunicipioDoCliente,
                             BaseDeCalculoPersonalizada = nota.BaseDeCalculoPersonalizada,
                             InscricaoMunicipalDoCliente = nota.InscricaoMunicipalDoCliente,
                             NomeDoMunicipioDePrestacao = nota.NomeDoMunicipioDePrestacao,
                             CodigoDoIbgeDoMunicipioDePrestacao = nota.CodigoDoIbgeDoMunicipioDePrestacao,
                             CodigoCnae = nota.CodigoCnae,
                             ChaveDeAcesso = nota.ChaveDeAcesso,
                             LinkNFSe = nota.LinkNFSe,
                             DescricaoResumida = nota.DescricaoResumida
                         }).ToList();

            // Each child query runs with ToList before ToLookup, so grouping happens in memory and
            // children keep Id order within their invoice.
            var itens = Db.GetTable<ItemDeNotaFiscalDeServicosEntity>().Where(i => ids.Contains(i.IdNota)).OrderBy(i => i.Id)
                .Select(i => new NotaFiscalDeServicosBO.Item
                {
                    Id = i.Id,
                    TimeStamp = i.TimeStamp,
                    IdNota = i.IdNota,
                    IdServico = i.IdServico,
                    Descricao = i.Descricao,
                    Quantidade = i.Quantidade,
                    UnidadeDeMedida = i.UnidadeDeMedida,
                    ValorUnitario = i.ValorUnitario,
                    Valor = i.Valor,
                    IdContrato = i.IdContrato,
                    IdFaturavel = i.IdFaturavel
                }).ToList().ToLookup(i => i.IdNota);
            // Only tax rows of service invoices are taken, so a tax row of another kind with the
            // same IdNota is not attached.
            var impostos = Db.GetTable<ImpostoDeNotaEntity>().Where(i => i.TipoDeNota == TipoDeNota && ids.Contains(i.IdNota)).OrderBy(i => i.Id)
                .Select(i => new NotaFiscalDeServicosBO.Imposto
                {
                    Id = i.Id,
                    TimeStamp = i.TimeStamp,
                    TipoDeNota = i.TipoDeNota,
                    IdNota = i.IdNota,
                    IdImposto = i.IdImposto,
                    Aliquota = i.Aliquota,
                    PercentagemRetencao = i.PercentagemRetencao,
                    BaseDeCalculoDoImposto = i.BaseDeCalculoDoImposto,
                    BaseDeCalculoDaRetencao = i.BaseDeCalculoDaRetencao,
                    ValorDevido = i.ValorDevido,
                    ValorRetido = i.ValorRetido,
                    AliquotaFormacaoDePreco = i.AliquotaFormacaoDePreco,
                    ValorFormacaoDePreco = i.ValorFormacaoDePreco
                }).ToList().ToLookup(i => i.IdNota);
            var receitas = Db.GetTable<ReceitaDeNotaFiscalDeServicosEntity>().Where(r => ids.Contains(r.IdNota)).OrderBy(r => r.Id)
                .Select(r => new NotaFiscalDeServicosBO.Receita
                {
                    Id = r.Id,
                    TimeStamp = r.TimeStamp,
                    IdNota = r.IdNota,
                    IdContaContabil = r.IdContaContabil,
                    IdUnidadeDeNegocio = r.IdUnidadeDeNegocio,
                    IdContrato = r.IdContrato,
                    Valor = r.Valor
                }).ToList().ToLookup(r => r.IdNota);
            var reembolsos = Db.GetTable<ReembolsoDeNotaFiscalDeServicosEntity>().Where(r => ids.Contains(r.IdNota)).OrderBy(r => r.Id)
                .Select(r => new NotaFiscalDeServicosBO.Reembolso
                {
                    Id = r.Id,
                    TimeStamp = r.TimeStamp,
                    IdNota = r.IdNota,
                    Descricao = r.Descricao,
                    ValorDoReembolso = r.ValorDoReembolso,
                    ValorDoDesconto = r.ValorDoDesconto,
                    ValorLiquido = r.ValorLiquido
                }).ToList().ToLookup(r => r.IdNota);

            foreach (var nota in notas)
            {
                // Indexing a lookup with a missing key yields an empty sequence, so an invoice
                // with no children of a kind simply gets none.
                nota.AdicionaItens(itens[nota.Id]);
                nota.AdicionaImpostos(impostos[nota.Id]);
                nota.AdicionaReceitas(receitas[nota.Id]);
                nota.AdicionaReembolsos(reembolsos[nota.Id]);
            }
            return notas;
        }

        /// <summary>
        /// Queues the invoice and makes its items, taxes, revenues and reimbursements exactly those
        /// of the business object.
        /// </summary>
        public void Salva(NotaFiscalDeServicosBO notaBO)
        {
            var table = Db.GetTable<NotaFiscalDeServicosEntity>();
            NotaFiscalDeServicosEntity entity;
            // A new invoice is inserted and submitted here, with its change handler attached
            // first, so entity.Id holds the generated value before the children copy it. This
            // SubmitChanges also writes anything else already pending on Db.
            if (notaBO.Id == 0)
            {
                entity = new NotaFiscalDeServicosEntity();
                adapta(notaBO, entity);
                table.InsertOnSubmit(entity);
                entity.PropertyChanged += notaBO.EntityChanged;
                Db.SubmitChanges();
            }
            else
            {
                // A known invoice must exist, or an exception stops the save before any child is
                // touched; its changes stay queued.
                entity = table.FirstOrDefault(n => n.Id == notaBO.Id);
                if (entity == null) throw new Exception("Nota fiscal de serviços não encontrada!");
                adapta(notaBO, entity);
                entity.PropertyChanged += notaBO.EntityChanged;
            }

            // Each child kind is synced on its own. The adapter first sets the child BO's IdNota
            // to the invoice's Id, so the BO and its row agree. For a new invoice the stored-row
            // query finds nothing, so every child is inserted.
            sincroniza(Db.GetTable<ItemDeNotaFiscalDeServicosEntity>(), n => n.IdNota == entity.Id, notaBO.Itens, (bo, e) => { bo.IdNota = entity.Id; adapta(bo, e); });
            // Tax children also get the service kind, so their rows match the filter that the read
            // and the delete use.
            sincroniza(Db.GetTable<ImpostoDeNotaEntity>(), n => n.TipoDeNota == TipoDeNota && n.IdNota == entity.Id, notaBO.Impostos, (bo, e) => { bo.IdNota = entity.Id; bo.TipoDeNota = TipoDeNota; adapta(bo, e); });
            sincroniza(Db.GetTable<ReceitaDeNotaFiscalDeServicosEntity>(), n => n.IdNota == entity.Id, notaBO.Receitas, (bo, e) => { bo.IdNota = entity.Id; adapta(bo, e); });
            sincroniza(Db.GetTable<ReembolsoDeNotaFiscalDeServicosEntity>(), n => n.IdNota == entity.Id, notaBO.Reembolsos, (bo, e) => { bo.IdNota = entity.Id; adapta(bo, e); });
        }

        /// <summary>
        /// The stored children of the invoice become exactly the given ones: missing ones are
        /// deleted, new ones inserted, the others updated.
        /// </summary>
        private void sincroniza<TEntity, TBO>(System.Data.Linq.Table<TEntity> tabela, System.Linq.Expressions.Expression<Func<TEntity, bool>> daNota,
            IEnumerable<TBO> filhos, Action<TBO, TEntity> adapta)
            where TEntity : Domain.entity.BasicEntity, new()
            where TBO : Domain.BasicBO
        {
            // Loads the invoice's stored rows once; all matching is then done in memory against
            // this list.
            var gravados = tabela.Where(daNota).ToList();
            var lista = filhos.ToList();
            // Children with Id 0 are new, so they never keep a stored row from deletion.
            var ids = lista.Where(f => f.Id != 0).Select(f => f.Id).ToList();
            // Stored rows whose Id no child carries are queued for deletion.
            tabela.DeleteAllOnSubmit(gravados.Where(g => !ids.Contains(g.Id)));
            foreach (var filho in lista)
            {
                // A child whose nonzero Id is not among the stored rows is treated like a new one
                // and inserted. Example: stored 3 and 4, children 3, 0 and 9. Row 4 is deleted, 3
                // is updated, and rows are inserted for 0 and 9. Two children with the same Id
                // land on the same row, and the last one's values remain.
                var entity = filho.Id == 0 ? null : gravados.FirstOrDefault(g => g.Id == filho.Id);
                if (entity == null)
                {
                    entity = new TEntity();
                    tabela.InsertOnSubmit(entity);
                }
                adapta(filho, entity);
                // Later changes of the row are reported to its child BO.
                entity.PropertyChanged += filho.EntityChanged;
            }
        }

        /// <summary>
        /// Copies the header fields. Id is never copied: a loaded entity keeps its own, and a new
        /// one gets its Id when the row is inserted.
        /// </summary>
        private void adapta(NotaFiscalDeServicosBO bo, NotaFiscalDeServicosEntity entity)
        {
            entity.IdCfop = bo.IdCfop;
            entity.IdEmpresa = bo.IdEmpresa;
            entity.IdCliente = bo.IdCliente;
            entity.Serie = bo.Serie;
            entity.NumeroDaNota = bo.NumeroDaNota;
            entity.CodigoDeVerificacao = bo.CodigoDeVerificacao;
            entity.DataDeEmissao = bo.DataDeEmissao;
            entity.DataDeVencimento = bo.DataDeVencimento;
            entity.CondicoesDePagamento = bo.CondicoesDePagamento;
            entity.ValorTotalDosServicos = bo.ValorTotalDosServicos;
            entity.ValorImpostosRetidos = bo.ValorImpostosRetidos;
            entity.ValorTotalLiquido = bo.ValorTotalLiquido;
            entity.DataDoCancelamento = bo.DataDoCancelamento;
            entity.NumeroDoRPS = bo.NumeroDoRPS;
            entity.IdLoteDeRPS = bo.IdLoteDeRPS;
            entity.IdAnoAgricola = bo.IdAnoAgricola;
            entity.DiscriminacaoDosServicos = bo.DiscriminacaoDosServicos;
            entity.DataDeReferencia = bo.DataDeReferencia;
            entity.NomeDoCliente = bo.NomeDoCliente;
            entity.NomeFantasiaDoCliente = bo.NomeFantasiaDoCliente;
            entity.EnderecoDoCliente = bo.EnderecoDoCliente;
            entity.CepDoCliente = bo.CepDoCliente;
            entity.MunicipioDoCliente = bo.MunicipioDoCliente;
            entity.EstadoDoCliente = bo.EstadoDoCliente;
            entity.EmailDoCliente = bo.EmailDoCliente;
            entity.CnpjCpfDoCliente = bo.CnpjCpfDoCliente;
            entity.InscricaoEstadualDoCliente = bo.InscricaoEstadualDoCliente;
            entity.ValorDeducoes = bo.ValorDeducoes;
            entity.ValorDescontoIncondicionado = bo.ValorDescontoIncondicionado;
            entity.ValorDescontoCondicionado = bo.ValorDescontoCondicionado;
            entity.ValorDoReembolso = bo.ValorDoReembolso;
            entity.ValorTotalDaNota = bo.ValorTotalDaNota;
            entity.ModoDeDescricaoDosServicos = bo.ModoDeDescricaoDosServicos;
            entity.NaturezaTributacaoMunicipal = bo.NaturezaTributacaoMunicipal;
            entity.OptanteSimplesNacional = bo.OptanteSimplesNacional;
            entity.IncentivadorCultural = bo.IncentivadorCultural;
            entity.IdRegimeTributacaoMunicipal = bo.IdRegimeTributacaoMunicipal;
            entity.IdServicoISS = bo.IdServicoISS;
            entity.NumeroDoEnderecoDoCliente = bo.NumeroDoEnderecoDoCliente;
            entity.ComplementoDoEnderecoDoCliente = bo.ComplementoDoEnderecoDoCliente;
            entity.BairroDoCliente = bo.BairroDoCliente;
            entity.CodigoDoIbgeDoMunicipioDoCliente = bo.CodigoDoIbgeDoMunicipioDoCliente;
            entity.BaseDeCalculoPersonalizada = bo.BaseDeCalculoPersonalizada;
            entity.InscricaoMunicipalDoCliente = bo.InscricaoMunicipalDoCliente;
            entity.NomeDoMunicipioDePrestacao = bo.NomeDoMunicipioDePrestacao;
            entity.CodigoDoIbgeDoMunicipioDePrestacao = bo.CodigoDoIbgeDoMunicipioDePrestacao;
            entity.CodigoCnae = bo.CodigoCnae;
            entity.ChaveDeAcesso = bo.ChaveDeAcesso;
            entity.LinkNFSe = bo.LinkNFSe;
            entity.DescricaoResumida = bo.DescricaoResumida;
            // Copia receives the BO's TimeStamp and the entity's, in that order. The entity's
            // TimeStamp property is not assigned here.
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        /// <summary>
        /// IdNota comes from the BO, which Salva's adapter has just set to the invoice's Id.
        /// </summary>
        private void adapta(NotaFiscalDeServicosBO.Item bo, ItemDeNotaFiscalDeServicosEntity entity)
        {
            entity.IdNota = bo.IdNota;
            entity.IdServico = bo.IdServico;
            entity.Descricao = bo.Descricao;
            entity.Quantidade = bo.Quantidade;
            entity.UnidadeDeMedida = bo.UnidadeDeMedida;
            entity.ValorUnitario = bo.ValorUnitario;
            entity.Valor = bo.Valor;
            entity.IdContrato = bo.IdContrato;
            entity.IdFaturavel = bo.IdFaturavel;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        /// <summary>
        /// TipoDeNota is taken from the BO, which Salva sets to the service kind before this runs.
        /// </summary>
        private void adapta(NotaFiscalDeServicosBO.Imposto bo, ImpostoDeNotaEntity entity)
        {
            entity.TipoDeNota = bo.TipoDeNota;
            entity.IdNota = bo.IdNota;
            entity.IdImposto = bo.IdImposto;
            entity.Aliquota = bo.Aliquota;
            entity.PercentagemRetencao = bo.PercentagemRetencao;
            entity.BaseDeCalculoDoImposto = bo.BaseDeCalculoDoImposto;
            entity.BaseDeCalculoDaRetencao = bo.BaseDeCalculoDaRetencao;
            entity.ValorDevido = bo.ValorDevido;
            entity.ValorRetido = bo.ValorRetido;
            entity.AliquotaFormacaoDePreco = bo.AliquotaFormacaoDePreco;
            entity.ValorFormacaoDePreco = bo.ValorFormacaoDePreco;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        /// <summary>
        /// Revenue rows copy account, business unit, contract and value as given; nothing here
        /// checks them against the invoice total.
        /// </summary>
        private void adapta(NotaFiscalDeServicosBO.Receita bo, ReceitaDeNotaFiscalDeServicosEntity entity)
        {
            entity.IdNota = bo.IdNota;
            entity.IdContaContabil = bo.IdContaContabil;
            entity.IdUnidadeDeNegocio = bo.IdUnidadeDeNegocio;
            entity.IdContrato = bo.IdContrato;
            entity.Valor = bo.Valor;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        /// <summary>
        /// Reimbursement rows keep the gross, discount and net values as given; nothing here
        /// recomputes the net.
        /// </summary>
        private void adapta(NotaFiscalDeServicosBO.Reembolso bo, ReembolsoDeNotaFiscalDeServicosEntity entity)
        {
            entity.IdNota = bo.IdNota;
            entity.Descricao = bo.Descricao;
            entity.ValorDoReembolso = bo.ValorDoReembolso;
            entity.ValorDoDesconto = bo.ValorDoDesconto;
            entity.ValorLiquido = bo.ValorLiquido;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
