using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using DataTransfer.DTO;
using Domain.Evento;
using Domain.IRPF;
using Newtonsoft.Json;

namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// Management-accounting entry: a header (date, history, origin, total) and its debit and
    /// credit lines. The JSON form carries the whole entry, so an event can rebuild it later.
    /// </summary>
    public class LancamentoContabilBO : BasicBO
    {
        private DateTime? dataReferencia;
        private string historico;
        private int idAnoAgricola;
        private int idEmpresa;
        private int idOrigem;
        private string origem;
        private string numeroDocumento;
        private decimal? valor;
        private AnoAgricolaBO anoAgricola;

        [JsonProperty]
        public DateTime? DataReferencia { get { return dataReferencia; } set { dataReferencia = value; notify(nameof(DataReferencia)); } }
        /// <summary> The date the entry had when it was first saved; a later change of DataReferencia keeps it. </summary>
        [JsonProperty]
        public DateTime? DataReferenciaOriginal { get; set; }
        [JsonProperty]
        public string Historico { get { return historico; } set { historico = value; notify(nameof(Historico)); } }
        [JsonProperty]
        public int IdAnoAgricola { get { return idAnoAgricola; } set { idAnoAgricola = value; anoAgricola = null; notify(nameof(IdAnoAgricola)); } }
        [JsonProperty]
        public int IdEmpresa { get { return idEmpresa; } set { idEmpresa = value; notify(nameof(IdEmpresa)); } }
        [JsonProperty]
        public int IdOrigem { get { return idOrigem; } set { idOrigem = value; notify(nameof(IdOrigem)); } }
        [JsonProperty]
        public string Origem { get { return origem; } set { origem = value; notify(nameof(Origem)); } }
        [JsonProperty]
        public string NumeroDocumento { get { return numeroDocumento; } set { numeroDocumento = value; notify(nameof(NumeroDocumento)); } }
        [JsonProperty]
        public decimal? Valor { get { return valor; } set { valor = value; notify(nameof(Valor)); } }
        [JsonProperty]
        public bool IsPrevisao { get; set; }
        [JsonProperty]
        public bool IsTransferenciaDeSaldo { get; set; }
        [JsonProperty]
        public List<Partida> Partidas { get; set; } = new List<Partida>();

        /// <summary> The debit lines; clearing or removing here takes the lines out of Partidas too. </summary>
        public Collection<Partida> Debitos => new PartidasDoLado(Partidas, p => p.ValorDebito.HasValue);
        public Collection<Partida> Creditos => new PartidasDoLado(Partidas, p => p.ValorCredito.HasValue);
        /// <summary> Total quantity the entry stands for (e.g. kilograms consumed), given by its origin. </summary>
        [JsonProperty]
        public decimal? QuantidadeTotal { get; set; }
        public List<int> IdsContasAcionadas => Partidas.Select(p => p.IdContaContabil).Distinct().ToList();

        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                if (anoAgricola == null && repositorio != null)
                    anoAgricola = repositorio.AnosAgricolas.ConsultaAno(IdAnoAgricola);
                return anoAgricola;
            }
        }

        public LancamentoContabilDTO AsLancamentoContabilDTO
        {
            get
            {
                var dto = new LancamentoContabilDTO();
                new LancamentoContabilAdapter().Adapta(this, dto);
                return dto;
            }
        }

        /// <summary>
        /// The line takes this entry's repository and id, and follows later changes of the id.
        /// </summary>
        public void AdicionaPartida(Partida partida)
        {
            partida.Repositorio = partida.Repositorio ?? repositorio;
            partida.IdLancamento = Id;
            PropertyChanged += partida.LancamentoChanged;
            Partidas.Add(partida);
        }

        public void AdicionaPartidas(IEnumerable<Partida> partidas)
        {
            foreach (var partida in partidas)
                AdicionaPartida(partida);
        }

        public void RemovePartidas()
        {
            foreach (var partida in Partidas)
                PropertyChanged -= partida.LancamentoChanged;
            Partidas.Clear();
        }

        /// <summary>
        /// Header fields and lines are copied from the DTO; the lines are replaced, never merged.
        /// </summary>
        public void Atualiza(LancamentoContabilDTO dto)
        {
            DataReferencia = dto.DataReferencia;
            Historico = dto.Historico;
            IdAnoAgricola = dto.IdAnoAgricola;
            IdEmpresa = dto.IdEmpresa;
            IdOrigem = dto.IdOrigem;
            IsPrevisao = dto.IsPrevisao;
            IsTransferenciaDeSaldo = dto.IsTransferenciaDeSaldo;
            NumeroDocumento = dto.NumeroDocumento;
            Origem = dto.Origem;
            Valor = dto.Valor;
            RemovePartidas();
            if (dto.Partidas == null)
                return;
            foreach (var p in dto.Partidas)
            {
                AdicionaPartida(new Partida
                {
                    Id = p.Id,
                    TimeStamp = p.TimeStamp,
                    Historico = p.Historico,
                    IdCentroDeCustos = p.IdCentroDeCustos,
                    IdClienteFornecedor = p.IdClienteFornecedor,
                    IdContaContabil = p.IdContaContabil,
                    IdImovelRural = p.IdImovelRural,
                    IdUnidadeDeNegocios = p.IdUnidadeDeNegocios,
                    IdVinculo = p.IdVinculo,
                    IsPrevisao = p.IsPrevisao,
                    Quantidade = p.Quantidade,
                    TipoDeVinculo = p.TipoDeVinculo,
                    ValorCredito = p.ValorCredito,
                    ValorDebito = p.ValorDebito
                });
            }
        }

        /// <summary>
        /// Lines on the same side, account, cost centre, business unit and client or supplier are
        /// merged into the first of them; then debits come first and credits after.
        /// </summary>
        public void ConsolidaPartidas()
        {
            var consolidadas = new List<Partida>();
            foreach (var partida in Partidas)
            {
                var destino = consolidadas.FirstOrDefault(p => (p.ValorDebito == null && partida.ValorDebito == null || p.ValorCredito == null && partida.ValorCredito == null)
                    && p.IdContaContabil == partida.IdContaContabil && p.IdCentroDeCustos == partida.IdCentroDeCustos
                    && p.IdUnidadeDeNegocios == partida.IdUnidadeDeNegocios && p.IdClienteFornecedor == partida.IdClienteFornecedor);
                if (destino == null)
                {
                    consolidadas.Add(partida);
                    continue;
                }
                if (destino.ValorDebito != null)
                    destino.ValorDebito += partida.ValorDebito;
                else
                    destino.ValorCredito += partida.ValorCredito;
                if (partida.Quantidade.HasValue)
                    destino.Quantidade = (destino.Quantidade ?? 0) + partida.Quantidade;
                PropertyChanged -= partida.LancamentoChanged;
            }
            Partidas = consolidadas.Where(p => p.ValorDebito.HasValue).Concat(consolidadas.Where(p => p.ValorCredito.HasValue)).ToList();
        }

        /// <summary> Scales the debits to Valor in proportion and puts the rounding rest on the last one. </summary>
        public void RecalculaDebitos() => Recalcula(Debitos.ToList(), Valor ?? 0, p => p.ValorDebito, (p, v) => p.ValorDebito = v);
        public void RecalculaCreditos() => Recalcula(Creditos.ToList(), Valor ?? 0, p => p.ValorCredito, (p, v) => p.ValorCredito = v);

        /// <summary> The last debit absorbs the difference between the debits and the given total. </summary>
        public void AjustaDebitos(decimal valorDeReferencia) => AjustaDebitos(Debitos, valorDeReferencia);
        public void AjustaCreditos(decimal valorDeReferencia) => AjustaCreditos(Creditos, valorDeReferencia);

        /// <summary>
        /// Only the given lines take part, and all of them are read as debits (or credits), so a
        /// line of the other side among them throws.
        /// </summary>
        public void AjustaDebitos(IEnumerable<Partida> partidas, decimal valorDeReferencia) => Ajusta(partidas.ToList(), valorDeReferencia, p => p.ValorDebito, (p, v) => p.ValorDebito = v);
        public void AjustaCreditos(IEnumerable<Partida> partidas, decimal valorDeReferencia) => Ajusta(partidas.ToList(), valorDeReferencia, p => p.ValorCredito, (p, v) => p.ValorCredito = v);

        private static void Recalcula(List<Partida> partidas, decimal valorDeReferencia, Func<Partida, decimal?> le, Action<Partida, decimal?> grava)
        {
            if (!partidas.Any() || valorDeReferencia == 0)
                return;
            var soma = partidas.Sum(p => le(p).Value);
            foreach (var partida in partidas)
                grava(partida, soma == 0 ? 0 : Math.Round(le(partida).Value / soma * valorDeReferencia, 2));
            Ajusta(partidas, valorDeReferencia, le, grava);
        }

        private static void Ajusta(List<Partida> partidas, decimal valorDeReferencia, Func<Partida, decimal?> le, Action<Partida, decimal?> grava)
        {
            if (!partidas.Any())
                return;
            var diferenca = valorDeReferencia - partidas.Sum(p => le(p).Value);
            if (diferenca == 0)
                return;
            var ultima = partidas.Last();
            grava(ultima, le(ultima) + diferenca);
        }

        /// <summary>
        /// Collects every failing rule into one message and throws once. The date must still be
        /// open for posting unless the entry is a forecast.
        /// </summary>
        public void Valida()
        {
            var exc = new StringBuilder();
            if (!DataReferencia.HasValue)
                exc.AppendLine("Data de referência não informada!");
            if (string.IsNullOrWhiteSpace(Historico))
                exc.AppendLine("Histórico não informado!");
            if (IdEmpresa == 0)
                exc.AppendLine("Empresa não informada!");
            if (!Valor.HasValue || Valor.Value <= 0)
                exc.AppendLine("Valor do lançamento não informado!");
            if (!Debitos.Any() || !Creditos.Any())
                exc.AppendLine("O lançamento deve possuir débitos e créditos!");
            if (Partidas.Any(p => p.IdContaContabil == 0))
                exc.AppendLine("Existem partidas sem conta contábil!");
            var debitos = Debitos.Sum(p => p.ValorDebito.Value);
            var creditos = Creditos.Sum(p => p.ValorCredito.Value);
            if (debitos != creditos)
                exc.AppendLine(string.Format("O total de débitos ({0:N2}) difere do total de créditos ({1:N2})!", debitos, creditos));
            else if (Valor.HasValue && debitos != Valor.Value)
                exc.AppendLine(string.Format("O total das partidas ({0:N2}) difere do valor do lançamento ({1:N2})!", debitos, Valor.Value));
            if (exc.Length > 0)
                throw new Exception(exc.ToString());

            if (!IsPrevisao && repositorio != null)
                new LancamentoContabilValidator(repositorio).Valida(DataReferencia.Value);
        }

        /// <summary> Throws when the entry's agricultural year is closed to changes. </summary>
        public void ValidaAnoAgricola()
        {
            var ano = AnoAgricola;
            if (ano != null && !ano.Ativo)
                throw new Exception(string.Format("O ano agrícola {0} está encerrado!", ano.AnoFormatado));
        }

        /// <summary>
        /// The event carries the whole entry as JSON; the events job rebuilds it and derives the
        /// IRPF entries from it.
        /// </summary>
        public EventoBO GeraEventoDeContabilizacaoRealizada()
        {
            return new EventoBO()
            {
                Classe = nameof(LancamentoContabilBO),
                Dados = JsonConvert.SerializeObject(this),
                DataEHoraDaCriacao = DateTime.Now,
                IdOrigem = Id,
                IdUsuario = UsuarioDaSessao?.Id ?? 0,
                Origem = nameof(LancamentoContabilBO),
                Repositorio = Repositorio
            };
        }

        /// <summary>
        /// Mirrors the entry into one IRPF entry: each line whose account is mapped to an IRPF
        /// account becomes an IRPF line. An entry with no mapped debit or no mapped credit gives
        /// an empty list; any failure gives null.
        /// </summary>
        public List<LancamentoIRPFBO> ContabilizaIRPF()
        {
            try
            {
                var lancamentos = new List<LancamentoIRPFBO>();
                var lancamentoIRPF = new LancamentoIRPFBO(repositorio)
                {
                    DataReferencia = DataReferencia.Value,
                    Historico = Historico,
                    IdEmpresa = IdEmpresa,
                    IdOrigem = Id,
                    NumeroDocumento = NumeroDocumento,
                    Valor = Valor.Value
                };
                PropertyChanged += lancamentoIRPF.OrigemChanged;
                foreach (var partida in Partidas)
                {
                    var conta = repositorio.ContasContabeis.ConsultaConta(partida.IdContaContabil);
                    if (conta == null || !conta.IdContaIRPF.HasValue)
                        continue;
                    lancamentoIRPF.AdicionaPartida(new LancamentoIRPFBO.Partida
                    {
                        Historico = partida.Historico,
                        IdClienteFornecedor = partida.IdClienteFornecedor,
                        IdContaIRPF = conta.IdContaIRPF.Value,
                        IdImovelRural = partida.IdImovelRural,
                        ValorDebito = partida.ValorDebito,
                        ValorCredito = partida.ValorCredito
                    });
                }
                if (!lancamentoIRPF.Debitos.Any() || !lancamentoIRPF.Creditos.Any())
                    return lancamentos;
                lancamentoIRPF.AjustaCreditos(lancamentoIRPF.Valor);
                lancamentoIRPF.AjustaDebitos(lancamentoIRPF.Valor);
                lancamentoIRPF.RemovePartidasZeradas();
                lancamentoIRPF.ConsolidaPartidas();
                lancamentos.Add(lancamentoIRPF);
                return lancamentos;
            }
            catch
            {
                return null;
            }
        }

        /// <summary> Copies the Id of the origin into IdOrigem when the origin gets its Id (after insert). </summary>
        public void OrigemChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "Id")
                    IdOrigem = (int)sender.GetType().GetProperty(e.PropertyName).GetValue(sender, null);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary> One side of the entry, read from Partidas and writing its changes back there. </summary>
        private class PartidasDoLado : Collection<Partida>
        {
            private readonly List<Partida> partidas;

            public PartidasDoLado(List<Partida> partidas, Func<Partida, bool> lado) : base(partidas.Where(lado).ToList())
            {
                this.partidas = partidas;
            }

            protected override void ClearItems()
            {
                foreach (var partida in this)
                    partidas.Remove(partida);
                base.ClearItems();
            }

            protected override void RemoveItem(int index)
            {
                partidas.Remove(this[index]);
                base.RemoveItem(index);
            }

            protected override void InsertItem(int index, Partida item)
            {
                partidas.Add(item);
                base.InsertItem(index, item);
            }

            protected override void SetItem(int index, Partida item)
            {
                partidas[partidas.IndexOf(this[index])] = item;
                base.SetItem(index, item);
            }
        }

        /// <summary>
        /// One debit or credit line. Exactly one of ValorDebito and ValorCredito is set.
        /// </summary>
        public class Partida : BasicBO
        {
            private int idContaContabil;
            private int? idCentroDeCustos;
            private ContaContabilBO contaContabil;
            private CentroDeCustoBO centroDeCusto;

            private int idLancamento;

            [JsonProperty]
            public int IdLancamento { get { return idLancamento; } set { idLancamento = value; notify(nameof(IdLancamento)); } }
            [JsonProperty]
            public string Historico { get; set; }
            [JsonProperty]
            public int IdContaContabil { get { return idContaContabil; } set { idContaContabil = value; contaContabil = null; notify(nameof(IdContaContabil)); } }
            [JsonProperty]
            public int? IdCentroDeCustos { get { return idCentroDeCustos; } set { idCentroDeCustos = value; centroDeCusto = null; notify(nameof(IdCentroDeCustos)); } }
            [JsonProperty]
            public int? IdUnidadeDeNegocios { get; set; }
            [JsonProperty]
            public int? IdClienteFornecedor { get; set; }
            [JsonProperty]
            public int? IdImovelRural { get; set; }
            [JsonProperty]
            public int? IdVinculo { get; set; }
            [JsonProperty]
            public string TipoDeVinculo { get; set; }
            [JsonProperty]
            public bool IsPrevisao { get; set; }
            [JsonProperty]
            public decimal? Quantidade { get; set; }
            [JsonProperty]
            public decimal? ValorDebito { get; set; }
            [JsonProperty]
            public decimal? ValorCredito { get; set; }

            public ContaContabilBO ContaContabil
            {
                get
                {
                    if (contaContabil == null && repositorio != null)
                        contaContabil = repositorio.ContasContabeis.ConsultaConta(IdContaContabil);
                    return contaContabil;
                }
            }

            public CentroDeCustoBO CentroDeCusto
            {
                get
                {
                    if (centroDeCusto == null && repositorio != null && IdCentroDeCustos.HasValue)
                        centroDeCusto = repositorio.CentrosDeCustos.Consulta(IdCentroDeCustos.Value);
                    return centroDeCusto;
                }
            }

            /// <summary> Follows the Id of its entry, so lines added before the insert get the new id. </summary>
            public void LancamentoChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "Id" && sender is LancamentoContabilBO lancamento)
                    IdLancamento = lancamento.Id;
            }
        }
    }
}
