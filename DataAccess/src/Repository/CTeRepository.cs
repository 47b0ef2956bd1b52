/*
 * Reads and writes electronic transport bills, each stored as one bill row plus three child tables
 * (invoices, electronic invoices and value components) tied to it by IdCTe. ConsultaCTe turns the
 * flat bill row into a CTeBO with nested identification and cargo parts, then attaches the
 * children. SalvaCTe merges the BO's child lists into the stored rows by Id. SalvaCTe, ExcluiCTe
 * and DesvinculaCTesDeMDFe only queue inserts, updates and deletes or change tracked rows on Db.
 * Each save subscribes handlers that hand the bill's Id to every child row.
 */
using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Electronic transport bills (CT-e) with their identification, cargo, carried invoices and
    /// value components. Saving queues the writes for the caller's SubmitChanges; the Id of a new
    /// bill reaches its children when it is inserted.
    /// </summary>
    public class CTeRepository : RepositoryBase, ICTeRepository
    {
        /// <summary> Null when there is no such bill. </summary>
        public CTeBO ConsultaCTe(int id)
        {
            // The bill row is read first, so a missing Id returns null before any child table is
            // queried.
            var c = Db.GetTable<CTeEntity>().FirstOrDefault(e => e.Id == id);
            if (c == null) return null;
            // The flat columns are split up here: the identification columns go into
            // Identificacao, and the cargo's product and total into Carga. Documentos starts empty
            // so the Adiciona calls below can fill it.
            var cte = new CTeBO
            {
                Id = c.Id,
                TimeStamp = c.TimeStamp,
                IdEmpresa = c.IdEmpresa,
                IdInscricaoEstadual = c.IdInscricaoEstadual,
                TipoDeTomador = c.TipoDeTomador,
                IdTomador = c.IdTomador,
                IdRemetente = c.IdRemetente,
                IdExpedidor = c.IdExpedidor,
                IdRecebedor = c.IdRecebedor,
                IdDestinatario = c.IdDestinatario,
                IdMunicipioInicio = c.IdMunicipioInicio,
                IdMunicipioFim = c.IdMunicipioFim,
                ValorTotalPrestacaoServico = c.ValorTotalPrestacaoServico,
                ValorAReceber = c.ValorAReceber,
                CstIcms = c.CstIcms,
                ValorBcIcms = c.ValorBcIcms,
                AliquotaIcms = c.AliquotaIcms,
                ValorIcms = c.ValorIcms,
                SituacaoCTe = c.SituacaoCTe,
                NumeroReciboSefaz = c.NumeroReciboSefaz,
                ChaveDeAcesso = c.ChaveDeAcesso,
                NumeroProtocoloAutorizacao = c.NumeroProtocoloAutorizacao,
                InfoAdicionaisFisco = c.InfoAdicionaisFisco,
                InfoComplementaresContribuinte = c.InfoComplementaresContribuinte,
                ArquivoXml = c.ArquivoXml,
                Identificacao = new CTeBO.IdentificacaoBO
                {
                    SerieDoCTe = c.SerieDoCTe,
                    NumeroDoCTe = c.NumeroDoCTe,
                    CodigoDoCTe = c.CodigoDoCTe,
                    DigitoVerificadorDoCTe = c.DigitoVerificadorDoCTe,
                    DataDeEmissao = c.DataDeEmissao,
                    Ambiente = c.Ambiente,
                    TipoDeCTe = c.TipoDeCTe,
                    TipoDeServico = c.TipoDeServico,
                    Modal = c.Modal,
                    IdNaturezaOperacao = c.IdNaturezaOperacao,
                    IdCfop = c.IdCfop
                },
                Carga = new CTeBO.CargaBO { ProdutoPredominante = c.ProdutoPredominante, ValorTotal = c.ValorTotalDaCarga },
                Documentos = new CTeBO.DocumentosBO()
            };
            // Each child table is filtered by IdCTe and ordered by Id, so repeated reads give the
            // children in the same order. Each query is run with ToList before the rows are handed
            // to the bill.
            cte.AdicionaNFs(Db.GetTable<NFDeCTeEntity>().Where(n => n.IdCTe == id).OrderBy(n => n.Id)
                .Select(n => new CTeBO.NFBO { Id = n.Id, TimeStamp = n.TimeStamp, IdCTe = n.IdCTe, NumeroDoRomaneio = n.NumeroDoRomaneio, NumeroDoPedido = n.NumeroDoPedido, ModeloDaNF = n.ModeloDaNF, Serie = n.Serie, Numero = n.Numero, DataDeEmissao = n.DataDeEmissao, ValorBcIcms = n.ValorBcIcms, ValorIcms = n.ValorIcms, ValorBcIcmsSt = n.ValorBcIcmsSt, ValorIcmsSt = n.ValorIcmsSt, ValorTotalDosProdutos = n.ValorTotalDosProdutos, ValorTotalDaNota = n.ValorTotalDaNota, CfopPredominante = n.CfopPredominante, PesoTotalEmKg = n.PesoTotalEmKg, PinSuframa = n.PinSuframa, DataPrevistaDeEntrega = n.DataPrevistaDeEntrega }).ToList());
            cte.AdicionaNFes(Db.GetTable<NFeDeCTeEntity>().Where(n => n.IdCTe == id).OrderBy(n => n.Id)
                .Select(n => new CTeBO.NFeBO { Id = n.Id, TimeStamp = n.TimeStamp, IdCTe = n.IdCTe, ChaveDeAcesso = n.ChaveDeAcesso, PinSuframa = n.PinSuframa, DataPrevistaDeEntrega = n.DataPrevistaDeEntrega }).ToList());
            cte.AdicionaComponentesDoValor(Db.GetTable<ComponenteDeValorDeCTeEntity>().Where(v => v.IdCTe == id).OrderBy(v => v.Id)
                .Select(v => new CTeBO.ComponenteDeValorBO { Id = v.Id, TimeStamp = v.TimeStamp, IdCTe = v.IdCTe, Nome = v.Nome, Valor = v.Valor }).ToList());
            return cte;
        }

        /// <summary> Highest numeric bill number of the state registration, 0 when it has none. </summary>
        public int ConsultaNumeroDoUltimoCTe(int idInscricaoEstadual)
        {
            // NumeroDoCTe is a string column, so the numbers are brought into memory with ToList
            // before int.TryParse, which cannot be translated to SQL. A number that does not parse
            // counts as 0: for "12", "7" and "A1" the values are 12, 7 and 0, and the result is
            // 12. DefaultIfEmpty(0) stops Max from throwing on an empty sequence.
            return Db.GetTable<CTeEntity>().Where(c => c.IdInscricaoEstadual == idInscricaoEstadual).Select(c => c.NumeroDoCTe).ToList()
                .Select(n => { int numero; return int.TryParse(n, out numero) ? numero : 0; })
                .DefaultIfEmpty(0)
                .Max();
        }

        /// <summary>
        /// Clears the MDFe link of every bill that points at the given MDFe by changing the tracked
        /// rows. The bills themselves stay, and nothing is written until the caller submits.
        /// </summary>
        public void DesvinculaCTesDeMDFe(int idMdfe)
        {
            foreach (var cte in Db.GetTable<CTeEntity>().Where(c => c.IdMDFe == idMdfe).ToList())
                cte.IdMDFe = null;
        }

        /// <summary>
        /// Queues the deletion of the bill's invoices, electronic invoices and value components,
        /// then of the bill itself. An Id with no rows queues nothing and raises no error.
        /// </summary>
        public void ExcluiCTe(int id)
        {
            var nfs = Db.GetTable<NFDeCTeEntity>();
            nfs.DeleteAllOnSubmit(nfs.Where(n => n.IdCTe == id).ToList());
            var nfes = Db.GetTable<NFeDeCTeEntity>();
            nfes.DeleteAllOnSubmit(nfes.Where(n => n.IdCTe == id).ToList());
            var componentes = Db.GetTable<ComponenteDeValorDeCTeEntity>();
            componentes.DeleteAllOnSubmit(componentes.Where(v => v.IdCTe == id).ToList());
            var ctes = Db.GetTable<CTeEntity>();
            ctes.DeleteAllOnSubmit(ctes.Where(c => c.Id == id).ToList());
        }

        public void SalvaCTe(CTeBO cte)
        {
            var ctes = Db.GetTable<CTeEntity>();
            CTeEntity entity;
            // An Id of 0 means a new bill: a fresh row is queued for insert. Any other Id must
            // already exist, or the save throws before anything else is changed or queued.
            if (cte.Id == 0)
            {
                entity = new CTeEntity();
                ctes.InsertOnSubmit(entity);
            }
            else
            {
                entity = ctes.FirstOrDefault(c => c.Id == cte.Id);
                if (entity == null) throw new Exception("CTe não encontrado!");
            }
            entity.IdEmpresa = cte.IdEmpresa;
            entity.IdInscricaoEstadual = cte.IdInscricaoEstadual;
            entity.IdCliente = cte.IdCliente;
            entity.TipoDeTomador = cte.TipoDeTomador;
            entity.IdTomador = cte.IdTomador;
            entity.IdRemetente = cte.IdRemetente;
            entity.IdExpedidor = cte.IdExpedidor;
            entity.IdRecebedor = cte.IdRecebedor;
            entity.IdDestinatario = cte.IdDestinatario;
            entity.IdMunicipioInicio = cte.IdMunicipioInicio;
            entity.IdMunicipioFim = cte.IdMunicipioFim;
            entity.ValorTotalPrestacaoServico = cte.ValorTotalPrestacaoServico;
            entity.ValorAReceber = cte.ValorAReceber;
            entity.CstIcms = cte.CstIcms;
            entity.ValorBcIcms = cte.ValorBcIcms;
            entity.AliquotaIcms = cte.AliquotaIcms;
            entity.ValorIcms = cte.ValorIcms;
            entity.SituacaoCTe = cte.SituacaoCTe;
            entity.NumeroReciboSefaz = cte.NumeroReciboSefaz;
            entity.ChaveDeAcesso = cte.ChaveDeAcesso;
            entity.NumeroProtocoloAutorizacao = cte.NumeroProtocoloAutorizacao;
            entity.InfoAdicionaisFisco = cte.InfoAdicionaisFisco;
            entity.InfoComplementaresContribuinte = cte.InfoComplementaresContribuinte;
            entity.ArquivoXml = cte.ArquivoXml;
            // When Identificacao is null its columns are left as they are: an existing bill keeps
            // its stored values, and a new one keeps the entity's defaults.
            if (cte.Identificacao != null)
            {
                entity.SerieDoCTe = cte.Identificacao.SerieDoCTe;
                entity.NumeroDoCTe = cte.Identificacao.NumeroDoCTe;
                entity.CodigoDoCTe = cte.Identificacao.CodigoDoCTe;
                entity.DigitoVerificadorDoCTe = cte.Identificacao.DigitoVerificadorDoCTe;
                entity.DataDeEmissao = cte.Identificacao.DataDeEmissao;
                entity.Ambiente = cte.Identificacao.Ambiente;
                entity.TipoDeCTe = cte.Identificacao.TipoDeCTe;
                entity.TipoDeServico = cte.Identificacao.TipoDeServico;
                entity.Modal = cte.Identificacao.Modal;
                entity.IdNaturezaOperacao = cte.Identificacao.IdNaturezaOperacao;
                entity.IdCfop = cte.Identificacao.IdCfop;
            }
            // A null Carga likewise leaves the product and cargo total columns untouched.
            if (cte.Carga != null)
            {
                entity.ProdutoPredominante = cte.Carga.ProdutoPredominante;
                entity.ValorTotalDaCarga = cte.Carga.ValorTotal;
            }
            entity.IsEncerrado = cte.IsEncerrado;
            entity.IsCancelado = cte.IsCancelado;
            Copia(cte.TimeStamp, entity.TimeStamp);
            // The BO's EntityChanged handler is attached to the row's PropertyChanged, so from
            // here on the BO is told of every property change the row raises.
            entity.PropertyChanged += cte.EntityChanged;

            var nfs = Db.GetTable<NFDeCTeEntity>();
            // Stored invoices are keyed by Id. An incoming Id found there is updated and removed
            // from the dictionary, an Id of 0 or one the bill does not own becomes a new row, and
            // whatever is left is deleted. With stored rows 5, 6 and 7 and incoming Ids 5, 0 and
            // 9, row 5 is updated, two rows are inserted, and 6 and 7 are deleted. A new bill
            // skips the query and starts with an empty dictionary.
            var nfsGravadas = cte.Id == 0 ? new Dictionary<int, NFDeCTeEntity>() : nfs.Where(n => n.IdCTe == cte.Id).ToDictionary(n => n.Id);
            // A null Documentos or NFs counts as an empty list, so on an existing bill every
            // stored invoice row is deleted.
            foreach (var nf in cte.Documentos?.NFs ?? new List<CTeBO.NFBO>())
            {
                NFDeCTeEntity linha;
                if (nf.Id == 0 || !nfsGravadas.TryGetValue(nf.Id, out linha))
                {
                    linha = new NFDeCTeEntity();
                    nfs.InsertOnSubmit(linha);
                }
                else
                    nfsGravadas.Remove(nf.Id);
                // For a new bill cte.Id is still 0 here. The handler below sets the real IdCTe.
                linha.IdCTe = cte.Id;
                linha.NumeroDoRomaneio = nf.NumeroDoRomaneio;
                linha.NumeroDoPedido = nf.NumeroDoPedido;
                linha.ModeloDaNF = nf.ModeloDaNF;
                linha.Serie = nf.Serie;
                linha.Numero = nf.Numero;
                linha.DataDeEmissao = nf.DataDeEmissao;
                linha.ValorBcIcms = nf.ValorBcIcms;
                linha.ValorIcms = nf.ValorIcms;
                linha.ValorBcIcmsSt = nf.ValorBcIcmsSt;
                linha.ValorIcmsSt = nf.ValorIcmsSt;
                linha.ValorTotalDosProdutos = nf.ValorTotalDosProdutos;
                linha.ValorTotalDaNota = nf.ValorTotalDaNota;
                linha.CfopPredominante = nf.CfopPredominante;
                linha.PesoTotalEmKg = nf.PesoTotalEmKg;
                linha.PinSuframa = nf.PinSuframa;
                linha.DataPrevistaDeEntrega = nf.DataPrevistaDeEntrega;
                // Each handler captures its own row. Whenever the bill row raises PropertyChanged
                // for Id, it copies the bill's Id into that row, which is how rows queued for a
                // new bill get its generated Id.
                var registro = linha;
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registro.IdCTe = entity.Id; };
                linha.PropertyChanged += nf.EntityChanged;
            }
            // Stored rows that the incoming list no longer names are queued for deletion.
            if (nfsGravadas.Any()) nfs.DeleteAllOnSubmit(nfsGravadas.Values);

            var nfes = Db.GetTable<NFeDeCTeEntity>();
            // Electronic invoices go through the same merge by Id: matching rows are updated, Id 0
            // or unknown Ids are inserted, and the leftovers are deleted.
            var nfesGravadas = cte.Id == 0 ? new Dictionary<int, NFeDeCTeEntity>() : nfes.Where(n => n.IdCTe == cte.Id).ToDictionary(n => n.Id);
            foreach (var nfe in cte.Documentos?.NFes ?? new List<CTeBO.NFeBO>())
            {
                NFeDeCTeEntity linha;
                if (nfe.Id == 0 || !nfesGravadas.TryGetValue(nfe.Id, out linha))
                {
                    linha = new NFeDeCTeEntity();
                    nfes.InsertOnSubmit(linha);
                }
                else
                    nfesGravadas.Remove(nfe.Id);
                linha.IdCTe = cte.Id;
                linha.ChaveDeAcesso = nfe.ChaveDeAcesso;
                linha.PinSuframa = nfe.PinSuframa;
                linha.DataPrevistaDeEntrega = nfe.DataPrevistaDeEntrega;
                var registro = linha;
                // Same Id hand-off as for the invoices: the row takes the bill's Id when the bill
                // raises PropertyChanged for Id.
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registro.IdCTe = entity.Id; };
                linha.PropertyChanged += nfe.EntityChanged;
            }
            if (nfesGravadas.Any()) nfes.DeleteAllOnSubmit(nfesGravadas.Values);

            var componentes = Db.GetTable<ComponenteDeValorDeCTeEntity>();
            // Value components are merged by Id in the same way, with the same Id hand-off, and
            // unmatched stored components are deleted after the loop.
            var componentesGravados = cte.Id == 0 ? new Dictionary<int, ComponenteDeValorDeCTeEntity>() : componentes.Where(v => v.IdCTe == cte.Id).ToDictionary(v => v.Id);
            foreach (var componente in cte.ComponentesDoValor)
            {
                ComponenteDeValorDeCTeEntity linha;
                if (componente.Id == 0 || !componentesGravados.TryGetValue(componente.Id, out linha))
                {
                    linha = new ComponenteDeValorDeCTeEntity();
                    componentes.InsertOnSubmit(linha);
                }
                else
                    componentesGravados.Remove(componente.Id);
                linha.IdCTe = cte.Id;
                linha.Nome = componente.Nome;
                linha.Valor = componente.Valor;
                var registro = linha;
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registro.IdCTe = entity.Id; };
                linha.PropertyChanged += componente.EntityChanged;
            }
            if (componentesGravados.Any()) componentes.DeleteAllOnSubmit(componentesGravados.Values);
        }
    }
}
