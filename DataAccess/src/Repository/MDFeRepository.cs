/*
 * Loads and stores a cargo manifest together with its invoices, drivers, vehicles and linked
 * transport bills. ConsultaMDFe builds the BO and hands it the child rows ordered by id. SalvaMDFe
 * writes the header and then reconciles each child collection against the stored rows by id. For a
 * manifest not stored yet, child rows and bills get IdMDFe 0 or null, and handlers on the manifest
 * entity copy its Id into them when it changes. ExcluiMDFe unlinks the bills and deletes the child
 * rows and the manifest.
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
    /// Electronic cargo manifests (MDF-e) and the transport bills (CT-e) they carry, linked through
    /// the bill's IdMDFe. Saving queues the writes for the caller's SubmitChanges.
    /// </summary>
    public class MDFeRepository : RepositoryBase, IMDFeRepository
    {
        /// <summary> Null when there is no such manifest. </summary>
        public MDFeBO ConsultaMDFe(int id)
        {
            // Absent municipality ids are read as 0, and SalvaMDFe turns 0 back into null.
            var mdfe = (from m in Db.GetTable<MDFeEntity>()
                        where m.Id == id
                        select new MDFeBO
                        {
                            Id = m.Id,
                            TimeStamp = m.TimeStamp,
                            IdEmpresa = m.IdEmpresa,
                            IdInscricaoEstadual = m.IdInscricaoEstadual,
                            Ambiente = m.Ambiente,
                            SituacaoMDFe = m.SituacaoMDFe,
                            NumeroReciboSefaz = m.NumeroReciboSefaz,
                            ChaveDeAcesso = m.ChaveDeAcesso,
                            NumeroProtocoloAutorizacao = m.NumeroProtocoloAutorizacao,
                            CodigoDaUFDoEmitente = m.CodigoDaUFDoEmitente,
                            TipoDoEmitente = m.TipoDoEmitente,
                            TipoDoTransportador = m.TipoDoTransportador,
                            ModeloDoManifesto = m.ModeloDoManifesto,
                            SerieDoManifesto = m.SerieDoManifesto,
                            NumeroDoManifesto = m.NumeroDoManifesto,
                            CodigoDoManifesto = m.CodigoDoManifesto,
                            DigitoVerificadorDoManifesto = m.DigitoVerificadorDoManifesto,
                            Modal = m.Modal,
                            DataDeEmissao = m.DataDeEmissao,
                            TipoDeEmissao = m.TipoDeEmissao,
                            ProcessoDeEmissao = m.ProcessoDeEmissao,
                            VersaoDoProcessoDeEmissao = m.VersaoDoProcessoDeEmissao,
                            SiglasDasUFsDoPercurso = m.SiglasDasUFsDoPercurso,
                            VersaoModal = m.VersaoModal,
                            IsTransportadorTerceirizado = m.IsTransportadorTerceirizado,
                            Ciot = m.Ciot,
                            CpfResponsavelCiot = m.CpfResponsavelCiot,
                            CnpjResponsavelCiot = m.CnpjResponsavelCiot,
                            CpfContratante = m.CpfContratante,
                            CnpjContratante = m.CnpjContratante,
                            CodigoAgendamentoPorto = m.CodigoAgendamentoPorto,
                            InfoAdicionaisFisco = m.InfoAdicionaisFisco,
                            InfoComplementaresContribuinte = m.InfoComplementaresContribuinte,
                            ArquivoXml = m.ArquivoXml,
                            IdMunicipioOrigem = m.IdMunicipioDeOrigem ?? 0,
                            idMunicipioDestino = m.IdMunicipioDeDestino ?? 0
                        }).FirstOrDefault();
            // An unknown id returns null before any child table is queried.
            if (mdfe == null) return null;

            // Each child list is read with its own query, filtered by IdMDFe and sorted by Id, and
            // handed to the BO's Adiciona methods.
            mdfe.AdicionaNotasFiscais(Db.GetTable<NotaFiscalDeMDFeEntity>().Where(n => n.IdMDFe == id).OrderBy(n => n.Id)
                .Select(n => new MDFeBO.NotaFiscal { Id = n.Id, TimeStamp = n.TimeStamp, IdNotaFiscalDeSaida = n.IdNotaFiscalDeSaida, IdNotaFiscalDeEntrada = n.IdNotaFiscalDeEntrada, CodigoDoMunicipioDescarga = n.CodigoDoMunicipioDescarga, NomeDoMunicipioDescarga = n.NomeDoMunicipioDescarga, ChaveDeAcesso = n.ChaveDeAcesso, NumeroNotaFiscal = n.NumeroNotaFiscal, SerieNotaFiscal = n.SerieNotaFiscal, DataDeEmissao = n.DataDeEmissao, Quantidade = n.Quantidade, Valor = n.Valor, DescricaoProdutoPredominante = n.DescricaoProdutoPredominante, QuantidadeProdutoPredominante = n.QuantidadeProdutoPredominante, GtinProdutoPredominante = n.GtinProdutoPredominante, NcmProdutoPredominante = n.NcmProdutoPredominante, CepCarregamento = n.CepCarregamento, CepDescarregamento = n.CepDescarregamento }).ToList());
            mdfe.AdicionaCondutores(Db.GetTable<CondutorDeMDFeEntity>().Where(c => c.IdMDFe == id).OrderBy(c => c.Id)
                .Select(c => new MDFeBO.Condutor { Id = c.Id, TimeStamp = c.TimeStamp, IdCondutor = c.IdCondutor }).ToList());
            mdfe.AdicionaVeiculos(Db.GetTable<VeiculoDeMDFeEntity>().Where(v => v.IdMDFe == id).OrderBy(v => v.Id)
                .Select(v => new MDFeBO.Veiculo { Id = v.Id, TimeStamp = v.TimeStamp, IdVeiculo = v.IdVeiculo, IdProprietario = v.IdProprietario }).ToList());
            // Transport bills are separate records that point here through IdMDFe. Both Id and
            // IdCTe hold the bill's own id, and SalvaMDFe matches bills on IdCTe.
            mdfe.CTes.AddRange(Db.GetTable<CTeEntity>().Where(c => c.IdMDFe == id).OrderBy(c => c.Id)
                .Select(c => new MDFeBO.CTe { Id = c.Id, IdCTe = c.Id, IdMDFe = c.IdMDFe }).ToList());
            return mdfe;
        }

        /// <summary> Highest numeric manifest number of the state registration, 0 when it has none. </summary>
        public int ConsultaNumeroDoUltimoManifesto(int idInsc)
        {
            // Manifest numbers are text, so they are pulled into memory before int.TryParse runs.
            // Unparsable numbers count as 0, and DefaultIfEmpty keeps Max from throwing when there
            // are no manifests. Example: "12", "A3" and "7" become 12, 0 and 7, so the result is
            // 12.
            return Db.GetTable<MDFeEntity>().Where(m => m.IdInscricaoEstadual == idInsc).Select(m => m.NumeroDoManifesto).ToList()
                .Select(n => { int numero; return int.TryParse(n, out numero) ? numero : 0; })
                .DefaultIfEmpty(0)
                .Max();
        }

        /// <summary> Deletes the manifest and frees the transport bills it carried. </summary>
        public void ExcluiMDFe(int id)
        {
            // Bills are detached, not deleted: their IdMDFe is cleared and they stay stored with
            // no manifest.
            foreach (var cte in Db.GetTable<CTeEntity>().Where(c => c.IdMDFe == id).ToList())
                cte.IdMDFe = null;
            // Invoices, drivers and vehicles are deleted by IdMDFe, then the manifest row itself.
            // An unknown id queues no deletes and does not throw.
            var notas = Db.GetTable<NotaFiscalDeMDFeEntity>();
            notas.DeleteAllOnSubmit(notas.Where(n => n.IdMDFe == id).ToList());
            var condutores = Db.GetTable<CondutorDeMDFeEntity>();
            condutores.DeleteAllOnSubmit(condutores.Where(c => c.IdMDFe == id).ToList());
            var veiculos = Db.GetTable<VeiculoDeMDFeEntity>();
            veiculos.DeleteAllOnSubmit(veiculos.Where(v => v.IdMDFe == id).ToList());
            var mdfes = Db.GetTable<MDFeEntity>();
            mdfes.DeleteAllOnSubmit(mdfes.Where(m => m.Id == id).ToList());
        }

        /// <summary>
        /// Writes the manifest, makes its stored invoices, drivers and vehicles exactly the BO's
        /// (new rows added, known ones updated, the others deleted) and the transport bills linked
        /// to it exactly the BO's CTes.
        /// </summary>
        public void SalvaMDFe(MDFeBO mdfe)
        {
            var mdfes = Db.GetTable<MDFeEntity>();
            MDFeEntity entity;
            // Id 0 inserts a new manifest. Any other id must be stored, or the method throws
            // before any child row is touched.
            if (mdfe.Id == 0)
            {
                entity = new MDFeEntity();
                mdfes.InsertOnSubmit(entity);
            }
            else
            {
                entity = mdfes.FirstOrDefault(m => m.Id == mdfe.Id);
                if (entity == null) throw new Exception("MDFe não encontrado!");
            }
            entity.IdEmpresa = mdfe.IdEmpresa;
            entity.IdInscricaoEstadual = mdfe.IdInscricaoEstadual;
            entity.Ambiente = mdfe.Ambiente;
            entity.SituacaoMDFe = mdfe.SituacaoMDFe;
            entity.NumeroReciboSefaz = mdfe.NumeroReciboSefaz;
            entity.ChaveDeAcesso = mdfe.ChaveDeAcesso;
            entity.NumeroProtocoloAutorizacao = mdfe.NumeroProtocoloAutorizacao;
            entity.CodigoDaUFDoEmitente = mdfe.CodigoDaUFDoEmitente;
            entity.TipoDoEmitente = mdfe.TipoDoEmitente;
            entity.TipoDoTransportador = mdfe.TipoDoTransportador;
            entity.ModeloDoManifesto = mdfe.ModeloDoManifesto;
            entity.SerieDoManifesto = mdfe.SerieDoManifesto;
            entity.NumeroDoManifesto = mdfe.NumeroDoManifesto;
            entity.CodigoDoManifesto = mdfe.CodigoDoManifesto;
            entity.DigitoVerificadorDoManifesto = mdfe.DigitoVerificadorDoManifesto;
            entity.Modal = mdfe.Modal;
            entity.DataDeEmissao = mdfe.DataDeEmissao;
            entity.TipoDeEmissao = mdfe.TipoDeEmissao;
            entity.ProcessoDeEmissao = mdfe.ProcessoDeEmissao;
            entity.VersaoDoProcessoDeEmissao = mdfe.VersaoDoProcessoDeEmissao;
            entity.SiglasDasUFsDoPercurso = mdfe.SiglasDasUFsDoPercurso;
            entity.VersaoModal = mdfe.VersaoModal;
            entity.IsTransportadorTerceirizado = mdfe.IsTransportadorTerceirizado;
            entity.Ciot = mdfe.Ciot;
            entity.CpfResponsavelCiot = mdfe.CpfResponsavelCiot;
            entity.CnpjResponsavelCiot = mdfe.CnpjResponsavelCiot;
            entity.CpfContratante = mdfe.CpfContratante;
            entity.CnpjContratante = mdfe.CnpjContratante;
            entity.CodigoAgendamentoPorto = mdfe.CodigoAgendamentoPorto;
            entity.InfoAdicionaisFisco = mdfe.InfoAdicionaisFisco;
            entity.InfoComplementaresContribuinte = mdfe.InfoComplementaresContribuinte;
            entity.ArquivoXml = mdfe.ArquivoXml;
            // 0 stands for no municipality and is stored as null, matching how ConsultaMDFe reads
            // it.
            entity.IdMunicipioDeOrigem = mdfe.IdMunicipioOrigem == 0 ? null : mdfe.IdMunicipioOrigem;
            entity.IdMunicipioDeDestino = mdfe.idMunicipioDestino == 0 ? null : mdfe.idMunicipioDestino;
            Copia(mdfe.TimeStamp, entity.TimeStamp);
            // Attached after the fields are set, so only changes the entity reports later reach
            // the BO.
            entity.PropertyChanged += mdfe.EntityChanged;

            var notas = Db.GetTable<NotaFiscalDeMDFeEntity>();
            // Holds the stored invoices of the manifest, keyed by id. A new manifest has none, so
            // every invoice becomes an insert. Rows still in this dictionary after the loop are
            // the ones the BO no longer has.
            var notasGravadas = mdfe.Id == 0 ? new Dictionary<int, NotaFiscalDeMDFeEntity>() : notas.Where(n => n.IdMDFe == mdfe.Id).ToDictionary(n => n.Id);
            foreach (var nota in mdfe.NotasFiscais)
            {
                NotaFiscalDeMDFeEntity linha;
                // Example: stored ids 10, 11 and 12, and BO invoices with ids 10, 0 and 99. Row 10
                // is updated and taken out of the dictionary, 0 and 99 each become new rows, and
                // 11 and 12 are deleted after the loop.
                if (nota.Id == 0 || !notasGravadas.TryGetValue(nota.Id, out linha))
                {
                    linha = new NotaFiscalDeMDFeEntity();
                    notas.InsertOnSubmit(linha);
                }
                else
                    notasGravadas.Remove(nota.Id);
                // For a new manifest this is 0 until the handler below copies in the entity's Id.
                linha.IdMDFe = mdfe.Id;
                linha.IdNotaFiscalDeSaida = nota.IdNotaFiscalDeSaida;
                linha.IdNotaFiscalDeEntrada = nota.IdNotaFiscalDeEntrada;
                linha.CodigoDoMunicipioDescarga = nota.CodigoDoMunicipioDescarga;
                linha.NomeDoMunicipioDescarga = nota.NomeDoMunicipioDescarga;
                linha.ChaveDeAcesso = nota.ChaveDeAcesso;
                linha.NumeroNotaFiscal = nota.NumeroNotaFiscal;
                linha.SerieNotaFiscal = nota.SerieNotaFiscal;
                linha.DataDeEmissao = nota.DataDeEmissao;
                linha.Quantidade = nota.Quantidade;
                linha.Valor = nota.Valor;
                linha.DescricaoProdutoPredominante = nota.DescricaoProdutoPredominante;
                linha.QuantidadeProdutoPredominante = nota.QuantidadeProdutoPredominante;
                linha.GtinProdutoPredominante = nota.GtinProdutoPredominante;
                linha.NcmProdutoPredominante = nota.NcmProdutoPredominante;
                linha.CepCarregamento = nota.CepCarregamento;
                linha.CepDescarregamento = nota.CepDescarregamento;
                // registro fixes this row for the closure. When the manifest entity reports an Id
                // change, the row's IdMDFe follows it. One such handler is added per row on each
                // save.
                var registro = linha;
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registro.IdMDFe = entity.Id; };
                linha.PropertyChanged += nota.EntityChanged;
            }
            if (notasGravadas.Any()) notas.DeleteAllOnSubmit(notasGravadas.Values);

            var condutores = Db.GetTable<CondutorDeMDFeEntity>();
            // Drivers follow the same match-by-id reconciliation as invoices, including deletion
            // of stored rows the BO no longer lists.
            var condutoresGravados = mdfe.Id == 0 ? new Dictionary<int, CondutorDeMDFeEntity>() : condutores.Where(c => c.IdMDFe == mdfe.Id).ToDictionary(c => c.Id);
            foreach (var condutor in mdfe.Condutores)
            {
                CondutorDeMDFeEntity linha;
                if (condutor.Id == 0 || !condutoresGravados.TryGetValue(condutor.Id, out linha))
                {
                    linha = new CondutorDeMDFeEntity();
                    condutores.InsertOnSubmit(linha);
                }
                else
                    condutoresGravados.Remove(condutor.Id);
                linha.IdMDFe = mdfe.Id;
                linha.IdCondutor = condutor.IdCondutor;
                var registro = linha;
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registro.IdMDFe = entity.Id; };
                linha.PropertyChanged += condutor.EntityChanged;
            }
            if (condutoresGravados.Any()) condutores.DeleteAllOnSubmit(condutoresGravados.Values);

            var veiculos = Db.GetTable<VeiculoDeMDFeEntity>();
            // Vehicles are reconciled in the same way, with IdProprietario copied alongside the
            // vehicle.
            var veiculosGravados = mdfe.Id == 0 ? new Dictionary<int, VeiculoDeMDFeEntity>() : veiculos.Where(v => v.IdMDFe == mdfe.Id).ToDictionary(v => v.Id);
            foreach (var veiculo in mdfe.Veiculos)
            {
                VeiculoDeMDFeEntity linha;
                if (veiculo.Id == 0 || !veiculosGravados.TryGetValue(veiculo.Id, out linha))
                {
                    linha = new VeiculoDeMDFeEntity();
                    veiculos.InsertOnSubmit(linha);
                }
                else
                    veiculosGravados.Remove(veiculo.Id);
                linha.IdMDFe = mdfe.Id;
                linha.IdVeiculo = veiculo.IdVeiculo;
                linha.IdProprietario = veiculo.IdProprietario;
                var registro = linha;
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registro.IdMDFe = entity.Id; };
                linha.PropertyChanged += veiculo.EntityChanged;
            }
            if (veiculosGravados.Any()) veiculos.DeleteAllOnSubmit(veiculosGravados.Values);

            // The bills to load are those the BO lists plus, for a stored manifest, those
            // currently linked to it. For a new manifest, only the listed ones are loaded.
            var idsCTes = mdfe.CTes.Select(c => c.IdCTe).ToList();
            var ctes = Db.GetTable<CTeEntity>().Where(c => idsCTes.Contains(c.Id) || (mdfe.Id != 0 && c.IdMDFe == mdfe.Id)).ToList();
            // An IdCTe in the BO that matches no stored bill is not loaded, so nothing happens for
            // it.
            foreach (var cte in ctes)
            {
                // A loaded bill the BO no longer lists is unlinked. Example: linked bills 5 and 6,
                // with the BO listing 6 and 7. Bill 5 gets null, 6 keeps this manifest, and 7 is
                // linked to it.
                if (!idsCTes.Contains(cte.Id))
                {
                    cte.IdMDFe = null;
                    continue;
                }
                // A new manifest has no id yet, so the link stays null until the handler below
                // sets it from the entity's Id.
                cte.IdMDFe = mdfe.Id == 0 ? null : mdfe.Id;
                var registro = cte;
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registro.IdMDFe = entity.Id; };
            }
        }
    }
}
