/*
 * Models a weighing ticket as a business object that raises change notifications. Its setters
 * store the entry and exit weights, times, plates and movement type, and they announce both their
 * own property and the computed properties that read it. Descricao, the Is* flags, PesoBruto and
 * Tara are computed on every read rather than stored, so each setter that feeds them also
 * announces them. PesoBruto and Tara use the movement type to decide which weighing is gross and
 * which is tare. Atualiza pulls a PesagemDTO into the object through the setters.
 */
using DataTransfer;
using DataTransfer.DTO;
using System;
using System.Diagnostics;
using System.Linq;

namespace Domain.Estoques
{
    public class PesagemBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _Id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte[] _TimeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _IdBalanca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _NumeroDoTicket;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _TipoDeMovimentacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _NomeDoMotorista;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _PrimeiraPlaca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _SegundaPlaca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime? _DataEHoraDaEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime? _DataEHoraDaSaida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _PesoNaEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _PesoNaSaida;
        /// <summary>
        /// Stored as given and not derived from PesoNaEntrada or PesoNaSaida; changing either of
        /// those weights neither updates this value nor announces it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _PesoLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime? _DataEHoraDaEmissaoDoTicket;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime? _DataEHoraDoCancelamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _IdItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _IdLavoura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _Observacoes;

        /// <summary>
        /// Overrides the base Id with a backing field whose setter notifies only on an actual
        /// change.
        /// </summary>
        public override int Id
        {
            get { return _Id; }
            set
            {
                if (_Id == value)
                    return;

                _Id = value;
                OnPropertyChanged(PropertyNames.Id);
            }
        }

        public override byte[] TimeStamp
        {
            get { return _TimeStamp; }
            set
            {
                // byte[] has no value equality, so object.Equals compares references: a new array
                // with identical bytes still counts as a change and notifies.
                if (object.Equals(_TimeStamp, value))
                    return;

                _TimeStamp = value;
                OnPropertyChanged(PropertyNames.TimeStamp);
            }
        }

        public int IdBalanca
        {
            get { return _IdBalanca; }
            set
            {
                if (_IdBalanca == value)
                    return;

                _IdBalanca = value;
                OnPropertyChanged(PropertyNames.IdBalanca);
            }
        }

        public int NumeroDoTicket
        {
            get { return _NumeroDoTicket; }
            set
            {
                if (_NumeroDoTicket == value)
                    return;

                _NumeroDoTicket = value;
                // Descricao embeds the ticket number, so it is announced along with it.
                OnPropertyChanged(PropertyNames.Descricao);
                OnPropertyChanged(PropertyNames.NumeroDoTicket);
            }
        }

        public string TipoDeMovimentacao
        {
            get { return _TipoDeMovimentacao; }
            set
            {
                if (string.Equals(_TipoDeMovimentacao, value, StringComparison.Ordinal))
                    return;

                _TipoDeMovimentacao = value;
                // All four movement-type flags, PesoBruto and Tara depend on this string, so all
                // of them are announced; otherwise listeners would keep stale derived values.
                OnPropertyChanged(PropertyNames.IsRecepcao);
                OnPropertyChanged(PropertyNames.PesoBruto);
                OnPropertyChanged(PropertyNames.Tara);
                OnPropertyChanged(PropertyNames.IsExpedicao);
                OnPropertyChanged(PropertyNames.IsRecepcaoExpedicao);
                OnPropertyChanged(PropertyNames.IsPesagemAvulsa);
                OnPropertyChanged(PropertyNames.TipoDeMovimentacao);
            }
        }

        public string NomeDoMotorista
        {
            get { return _NomeDoMotorista; }
            set
            {
                if (string.Equals(_NomeDoMotorista, value, StringComparison.Ordinal))
                    return;

                _NomeDoMotorista = value;
                OnPropertyChanged(PropertyNames.NomeDoMotorista);
            }
        }

        public string PrimeiraPlaca
        {
            get { return _PrimeiraPlaca; }
            set
            {
                if (string.Equals(_PrimeiraPlaca, value, StringComparison.Ordinal))
                    return;

                _PrimeiraPlaca = value;
                // Only the first plate appears in Descricao, so SegundaPlaca raises no Descricao
                // notification.
                OnPropertyChanged(PropertyNames.Descricao);
                OnPropertyChanged(PropertyNames.PrimeiraPlaca);
            }
        }

        public string SegundaPlaca
        {
            get { return _SegundaPlaca; }
            set
            {
                if (string.Equals(_SegundaPlaca, value, StringComparison.Ordinal))
                    return;

                _SegundaPlaca = value;
                OnPropertyChanged(PropertyNames.SegundaPlaca);
            }
        }

        public DateTime? DataEHoraDaEntrada
        {
            get { return _DataEHoraDaEntrada; }
            set
            {
                if (_DataEHoraDaEntrada == value)
                    return;

                _DataEHoraDaEntrada = value;
                OnPropertyChanged(PropertyNames.DataEHoraDaEntrada);
            }
        }

        public DateTime? DataEHoraDaSaida
        {
            get { return _DataEHoraDaSaida; }
            set
            {
                if (_DataEHoraDaSaida == value)
                    return;

                _DataEHoraDaSaida = value;
                OnPropertyChanged(PropertyNames.DataEHoraDaSaida);
            }
        }

        public int? PesoNaEntrada
        {
            get { return _PesoNaEntrada; }
            set
            {
                if (_PesoNaEntrada == value)
                    return;

                _PesoNaEntrada = value;
                // PesoBruto and Tara are picked from these two weighings, so both are re-announced
                // whenever either weight changes.
                OnPropertyChanged(PropertyNames.PesoBruto);
                OnPropertyChanged(PropertyNames.Tara);
                OnPropertyChanged(PropertyNames.PesoNaEntrada);
            }
        }

        public int? PesoNaSaida
        {
            get { return _PesoNaSaida; }
            set
            {
                if (_PesoNaSaida == value)
                    return;

                _PesoNaSaida = value;
                OnPropertyChanged(PropertyNames.PesoBruto);
                OnPropertyChanged(PropertyNames.Tara);
                OnPropertyChanged(PropertyNames.PesoNaSaida);
            }
        }

        public int? PesoLiquido
        {
            get { return _PesoLiquido; }
            set
            {
                if (_PesoLiquido == value)
                    return;

                _PesoLiquido = value;
                OnPropertyChanged(PropertyNames.PesoLiquido);
            }
        }

        public DateTime? DataEHoraDaEmissaoDoTicket
        {
            get { return _DataEHoraDaEmissaoDoTicket; }
            set
            {
                if (_DataEHoraDaEmissaoDoTicket == value)
                    return;

                _DataEHoraDaEmissaoDoTicket = value;
                OnPropertyChanged(PropertyNames.Descricao);
                // The emission time both closes the ticket (IsEncerrada) and appears in Descricao.
                OnPropertyChanged(PropertyNames.IsEncerrada);
                OnPropertyChanged(PropertyNames.DataEHoraDaEmissaoDoTicket);
            }
        }

        public DateTime? DataEHoraDoCancelamento
        {
            get { return _DataEHoraDoCancelamento; }
            set
            {
                if (_DataEHoraDoCancelamento == value)
                    return;

                _DataEHoraDoCancelamento = value;
                // IsCancelada depends only on whether a cancellation time exists.
                OnPropertyChanged(PropertyNames.IsCancelada);
                OnPropertyChanged(PropertyNames.DataEHoraDoCancelamento);
            }
        }
        
        public int? IdItemDeEstoque
        {
            get { return _IdItemDeEstoque; }
            set
            {
                if (_IdItemDeEstoque == value)
                    return;

                _IdItemDeEstoque = value;
                OnPropertyChanged(PropertyNames.IdItemDeEstoque);
            }
        }

        public int? IdLavoura
        {
            get { return _IdLavoura; }
            set
            {
                if (_IdLavoura == value)
                    return;

                _IdLavoura = value;
                OnPropertyChanged(PropertyNames.IdLavoura);
            }
        }

        public string Observacoes
        {
            get { return _Observacoes; }
            set
            {
                if (string.Equals(_Observacoes, value, StringComparison.Ordinal))
                    return;

                _Observacoes = value;
                OnPropertyChanged(PropertyNames.Observacoes);
            }
        }

        /// <summary>
        /// Builds the ticket number padded to at least three digits, then the emission time, then
        /// the first plate; ticket 7 renders as "007", while 1234 stays "1234". Reading it while
        /// DataEHoraDaEmissaoDoTicket is null throws InvalidOperationException from .Value, so it
        /// can be read only once IsEncerrada is true.
        /// </summary>
        public string Descricao
        {
            get
            {
                return string.Format(@"{0:000} - {1:dd/MM/yyyy HH:mm} - {2}", NumeroDoTicket, DataEHoraDaEmissaoDoTicket.Value, PrimeiraPlaca);
            }
        }

        public bool IsCancelada
        {
            get { return DataEHoraDoCancelamento.HasValue; }
        }

        public bool IsEncerrada
        {
            get { return DataEHoraDaEmissaoDoTicket.HasValue; }
        }

        /// <summary>
        /// Each movement-type flag is an exact ordinal match on the accented text. Any other value,
        /// including null or different letter case, leaves all four flags false, which sends
        /// PesoBruto and Tara to their max/min fallback.
        /// </summary>
        public bool IsRecepcao
        {
            get { return TipoDeMovimentacao == "Recepção"; }
        }

        public bool IsExpedicao
        {
            get { return TipoDeMovimentacao == "Expedição"; }
        }

        public bool IsRecepcaoExpedicao
        {
            get { return TipoDeMovimentacao == "Recepção/Expedição"; }
        }

        public bool IsPesagemAvulsa
        {
            get { return TipoDeMovimentacao == "Pesagem avulsa"; }
        }

        /// <summary>
        /// Null weights count as zero. Recepção and Recepção/Expedição take the entry weight as
        /// gross, Expedição takes the exit weight, and any other type takes the larger of the two.
        /// Example: Recepção with entry 30000 and exit 12000 gives 30000; Expedição with entry
        /// 12000 and exit 30000 also gives 30000; an unmatched type with only entry 15000 gives
        /// max(15000, 0) = 15000.
        /// </summary>
        public int PesoBruto
        {
            get
            {
                // ASSUMIMOS QUE NA EXPEDIÇÃO O PESO BRUTO É SEMPRE O PESO MAIOR
                if (IsRecepcao)
                    return PesoNaEntrada.GetValueOrDefault();
                else if (IsExpedicao)
                    return PesoNaSaida.GetValueOrDefault();
                else if (IsRecepcaoExpedicao)
                    return PesoNaEntrada.GetValueOrDefault();
                else
                    return Math.Max(PesoNaEntrada.GetValueOrDefault(), PesoNaSaida.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Mirrors PesoBruto: each fixed branch returns the other weighing, and the fallback takes
        /// the smaller value. With the same examples, tare is 12000 for both Recepção and
        /// Expedição, and 0 for the unmatched type with only an entry weight. The fixed branches
        /// never compare the weights, so a Recepção whose exit is heavier than its entry gets a
        /// tare above its gross.
        /// </summary>
        public int Tara
        {
            get
            {
                // ASSUMIMOS QUE NA EXPEDIÇÃO O PESO BRUTO É SEMPRE O PESO MAIOR
                if (IsRecepcao)
                    return PesoNaSaida.GetValueOrDefault();
                else if (IsExpedicao)
                    return PesoNaEntrada.GetValueOrDefault();
                else if (IsRecepcaoExpedicao)
                    return PesoNaSaida.GetValueOrDefault();
                else
                    return Math.Min(PesoNaEntrada.GetValueOrDefault(), PesoNaSaida.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Copies every DTO field except Id and TimeStamp through the setters, so only differing
        /// values notify. The emission time is assigned first, so when NumeroDoTicket and
        /// PrimeiraPlaca announce Descricao, its date already holds the DTO's value. A null
        /// pesagemDTO throws NullReferenceException at the first read.
        /// </summary>
        public void Atualiza(PesagemDTO pesagemDTO)
        {
            DataEHoraDaEmissaoDoTicket = pesagemDTO.DataEHoraDaEmissaoDoTicket;
            DataEHoraDaEntrada = pesagemDTO.DataEHoraDaEntrada;
            DataEHoraDaSaida = pesagemDTO.DataEHoraDaSaida;
            DataEHoraDoCancelamento = pesagemDTO.DataEHoraDoCancelamento;
            IdBalanca = pesagemDTO.IdBalanca;
            IdItemDeEstoque = pesagemDTO.IdItemDeEstoque;
            IdLavoura = pesagemDTO.IdLavoura;
            NomeDoMotorista = pesagemDTO.NomeDoMotorista;
            NumeroDoTicket = pesagemDTO.NumeroDoTicket;
            Observacoes = pesagemDTO.Observacoes;
            PesoLiquido = pesagemDTO.PesoLiquido;
            PesoNaEntrada = pesagemDTO.PesoNaEntrada;
            PesoNaSaida = pesagemDTO.PesoNaSaida;
            PrimeiraPlaca = pesagemDTO.PrimeiraPlaca;
            SegundaPlaca = pesagemDTO.SegundaPlaca;
            // Assigned last, so its PesoBruto and Tara notifications fire after both weights
            // already hold the DTO's values.
            TipoDeMovimentacao = pesagemDTO.TipoDeMovimentacao;
        }
    }
}
