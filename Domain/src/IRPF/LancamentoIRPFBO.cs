using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using Infra.Type;

namespace Domain.IRPF
{
    /// <summary>
    /// Entry of the rural income-tax book (IRPF): a header and its debit and credit lines on IRPF
    /// accounts. Most entries are derived from a management-accounting entry (IdOrigem).
    /// </summary>
    public class LancamentoIRPFBO : BasicBO
    {
        private DateTime dataReferencia;
        private int? idOrigem;
        private decimal valor;

        public LancamentoIRPFBO()
        {
        }

        public LancamentoIRPFBO(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        public DateTime DataReferencia { get { return dataReferencia; } set { dataReferencia = value; notify(nameof(DataReferencia)); } }
        public string Historico { get; set; }
        public int IdEmpresa { get; set; }
        public int? IdOrigem { get { return idOrigem; } set { idOrigem = value; notify(nameof(IdOrigem)); } }
        public string NumeroDocumento { get; set; }
        public decimal Valor { get { return valor; } set { valor = value; notify(nameof(Valor)); } }
        public bool IsEncerramentoDeExercicio { get; set; }
        public List<Partida> Partidas { get; set; } = new List<Partida>();

        public List<Partida> Debitos => Partidas.Where(p => p.ValorDebito.HasValue).ToList();
        public List<Partida> Creditos => Partidas.Where(p => p.ValorCredito.HasValue).ToList();
        /// <summary> The management-accounting provisions that the lines were spread from (0 marks no provision). </summary>
        public List<int> IdsLancamentosProvisao => Partidas.Where(p => p.IdLancamentoProvisao > 0).Select(p => p.IdLancamentoProvisao).Distinct().ToList();

        public void AdicionaPartida(Partida partida)
        {
            partida.Repositorio = partida.Repositorio ?? repositorio;
            partida.IdLancamento = Id;
            Partidas.Add(partida);
        }

        public void Atualiza(LancamentoIRPFDTO dto)
        {
            DataReferencia = dto.DataReferencia;
            Historico = dto.Historico;
            IdEmpresa = dto.IdEmpresa;
            IdOrigem = dto.IdOrigem;
            NumeroDocumento = dto.NumeroDocumento;
            Valor = dto.Valor;
            IsEncerramentoDeExercicio = dto.IsEncerramentoDeExercicio;
            Partidas.Clear();
            foreach (var p in dto.Partidas ?? new List<LancamentoIRPFDTO.Partida>())
            {
                AdicionaPartida(new Partida
                {
                    Id = p.Id,
                    Historico = p.Historico,
                    IdClienteFornecedor = p.IdClienteFornecedor,
                    IdContaIRPF = p.IdContaIRPF,
                    IdImovelRural = p.IdImovelRural,
                    IdLancamentoProvisao = p.IdLancamentoProvisao,
                    IdPartidaProvisao = p.IdPartidaProvisao,
                    ValorDebito = p.ValorDebito,
                    ValorCredito = p.ValorCredito
                });
            }
        }

        /// <summary> The last debit absorbs the difference between the debits and the given total. </summary>
        public void AjustaDebitos(decimal valorDeReferencia)
        {
            var debitos = Debitos;
            if (!debitos.Any())
                return;
            debitos.Last().ValorDebito += valorDeReferencia - debitos.Sum(p => p.ValorDebito.Value);
        }

        public void AjustaCreditos(decimal valorDeReferencia)
        {
            var creditos = Creditos;
            if (!creditos.Any())
                return;
            creditos.Last().ValorCredito += valorDeReferencia - creditos.Sum(p => p.ValorCredito.Value);
        }

        /// <summary> Lines whose value is zero (on either side) are dropped. </summary>
        public void RemovePartidasZeradas()
        {
            Partidas.RemoveAll(p => (p.ValorDebito ?? 0) == 0 && (p.ValorCredito ?? 0) == 0);
        }

        /// <summary>
        /// Lines on the same side, IRPF account, client or supplier and property are merged into
        /// the first of them; debits come first, then credits.
        /// </summary>
        public void ConsolidaPartidas()
        {
            var consolidadas = new List<Partida>();
            foreach (var partida in Partidas)
            {
                var destino = consolidadas.FirstOrDefault(p => p.ValorDebito.HasValue == partida.ValorDebito.HasValue
                    && p.IdContaIRPF == partida.IdContaIRPF && p.IdClienteFornecedor == partida.IdClienteFornecedor
                    && p.IdImovelRural == partida.IdImovelRural);
                if (destino == null)
                {
                    consolidadas.Add(partida);
                    continue;
                }
                if (destino.ValorDebito.HasValue)
                    destino.ValorDebito += partida.ValorDebito;
                else
                    destino.ValorCredito += partida.ValorCredito;
            }
            Partidas = consolidadas.Where(p => p.ValorDebito.HasValue).Concat(consolidadas.Where(p => !p.ValorDebito.HasValue)).ToList();
        }

        /// <summary>
        /// Splits the entry into debit-credit pairs of equal value, for book formats that take one
        /// debit and one credit per line: lines are matched in order, and a line larger than its
        /// counterpart is split over the following ones. Example: debit 100 against credits 60
        /// and 40 gives the pairs (60, 60) and (40, 40). Null when the sides do not balance.
        /// </summary>
        public List<Par> PareiaDebitosECreditos()
        {
            var debitos = Debitos;
            var creditos = Creditos;
            if (!debitos.Any() || !creditos.Any() || debitos.Sum(d => d.ValorDebito.Value) != creditos.Sum(c => c.ValorCredito.Value))
                return null;
            var pares = new List<Par>();
            int i = 0, j = 0;
            var restoDoDebito = debitos[0].ValorDebito.Value;
            var restoDoCredito = creditos[0].ValorCredito.Value;
            while (i < debitos.Count && j < creditos.Count)
            {
                var valor = Math.Min(restoDoDebito, restoDoCredito);
                if (valor > 0)
                    pares.Add(new Par(debitos[i].Copia(valor, null), creditos[j].Copia(null, valor)));
                restoDoDebito -= valor;
                restoDoCredito -= valor;
                if (restoDoDebito == 0 && ++i < debitos.Count)
                    restoDoDebito = debitos[i].ValorDebito.Value;
                if (restoDoCredito == 0 && ++j < creditos.Count)
                    restoDoCredito = creditos[j].ValorCredito.Value;
            }
            return pares;
        }

        /// <summary>
        /// Collects every failing rule into one message and throws once; the date must be after
        /// the IRPF closing date.
        /// </summary>
        public void Valida()
        {
            var exc = new StringBuilder();
            if (IdEmpresa == 0)
                exc.AppendLine("Empresa não informada!");
            if (string.IsNullOrWhiteSpace(Historico))
                exc.AppendLine("Histórico não informado!");
            if (Valor <= 0)
                exc.AppendLine("Valor do lançamento não informado!");
            if (!Debitos.Any() || !Creditos.Any())
                exc.AppendLine("O lançamento deve possuir débitos e créditos!");
            if (Partidas.Any(p => p.IdContaIRPF == 0))
                exc.AppendLine("Existem partidas sem conta do IRPF!");
            var debitos = Debitos.Sum(p => p.ValorDebito.Value);
            var creditos = Creditos.Sum(p => p.ValorCredito.Value);
            if (debitos != creditos)
                exc.AppendLine(string.Format("O total de débitos ({0:N2}) difere do total de créditos ({1:N2})!", debitos, creditos));
            if (exc.Length > 0)
                throw new Exception(exc.ToString());
            ValidaDataDeReferencia();
        }

        /// <summary> Throws when the entry falls on or before the IRPF closing date. </summary>
        public void ValidaDataDeReferencia()
        {
            var dataDeEncerramento = repositorio.ParametrosDeSistema.ValorDeParametroAsNullableDateTime("DATA_FECHAMENTO_IRPF");
            if (dataDeEncerramento.HasValue && DataReferencia <= dataDeEncerramento.Value)
                throw new Exception(string.Format("O IRPF de {0:dd/MM/yyyy} já está encerrado!", DataReferencia));
        }

        /// <summary> Copies the Id of the origin entry into IdOrigem when the origin gets its Id. </summary>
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

        public class Partida : BasicBO
        {
            public int IdLancamento { get; set; }
            public int IdLancamentoProvisao { get; set; }
            public int IdPartidaProvisao { get; set; }
            public int IdContaIRPF { get; set; }
            public int? IdClienteFornecedor { get; set; }
            public int? IdImovelRural { get; set; }
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }
            public string Historico { get; set; }

            /// <summary> The same line with other values. </summary>
            public Partida Copia(decimal? valorDebito, decimal? valorCredito) => new Partida
            {
                Id = Id,
                Repositorio = Repositorio,
                IdLancamento = IdLancamento,
                IdLancamentoProvisao = IdLancamentoProvisao,
                IdPartidaProvisao = IdPartidaProvisao,
                IdContaIRPF = IdContaIRPF,
                IdClienteFornecedor = IdClienteFornecedor,
                IdImovelRural = IdImovelRural,
                Historico = Historico,
                ValorDebito = valorDebito,
                ValorCredito = valorCredito
            };

            private ContaIRPFBO conta;
            /// <summary> The IRPF account of the line, read once from the repository. </summary>
            public ContaIRPFBO Conta => conta ?? (conta = repositorio?.ContasIRPF.ConsultaConta(IdContaIRPF));

            /// <summary>
            /// Follows the accounting line it was made from: its Id and its entry's Id become the
            /// provision ids once they are known (after insert).
            /// </summary>
            public void OrigemChanged(object sender, PropertyChangedEventArgs e)
            {
                if (!(sender is LancamentoContabilBO.Partida partida))
                    return;
                if (e.PropertyName == "Id")
                    IdPartidaProvisao = partida.Id;
                else if (e.PropertyName == "IdLancamento")
                    IdLancamentoProvisao = partida.IdLancamento;
            }
        }
    }
}
