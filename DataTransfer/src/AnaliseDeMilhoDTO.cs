/*
 * Holds one sample record of identifiers, weights, percentages and text, and reports each real
 * change through the inherited Alterar call. Every setter takes the same path: it compares the
 * incoming value with its backing field and returns early on a match, otherwise it stores the
 * value and passes that property's own PropertyNames constant to Alterar. What counts as a match
 * depends on the type: numeric value for int and decimal, boxed equality for nullable int, ordinal
 * comparison for strings, reference identity for the byte array and tick count for the date. No
 * setter checks ranges or links between fields, so every value is stored as given.
 */
using System;

namespace DataTransfer.DTO
{
    public class AnaliseDeMilhoDTO : DTOBase
    {
        private int _id;
        public int Id
        {
            get => _id;
            set
            {
                // On a fresh instance the field is 0, so setting Id to 7 stores it and calls
                // Alterar once. Assigning 7 again returns here. Assigning 0 afterwards is a change
                // and calls Alterar again.
                if (_id == value)
                    return;

                _id = value;
                Alterar(PropertyNames.Id);
            }
        }
        private byte[] _timeStamp;
        public byte[] TimeStamp
        {
            get => _timeStamp;
            set
            {
                // object.Equals on arrays compares references. A new array with identical bytes is
                // still stored and reported, while bytes changed inside the current array never
                // pass through this setter. Null replacing null is no change.
                if (Equals(_timeStamp, value))
                    return;
                _timeStamp = value;
                Alterar(PropertyNames.TimeStamp);
            }
        }
        private int _idEmpresa;
        public int IdEmpresa
        {
            get => _idEmpresa;
            set
            {
                // Any int is accepted here, including 0 and negatives, since the only test is the
                // equality guard.
                if (_idEmpresa == value)
                    return;

                _idEmpresa = value;
                Alterar(PropertyNames.IdEmpresa);
            }
        }
        private string _numeroDaAmostra;
        public string NumeroDaAmostra
        {
            get => _numeroDaAmostra;
            set
            {
                // Static string.Equals is ordinal and null-aware: null matches null, null does not
                // match an empty string, and a case difference such as "abc" replacing "ABC" is a
                // change that calls Alterar.
                if (string.Equals(_numeroDaAmostra, value))
                    return;

                _numeroDaAmostra = value;
                Alterar(PropertyNames.NumeroDaAmostra);
            }
        }
        private DateTime _dataEHora;
        public DateTime DataEHora
        {
            get
            {
                return _dataEHora;
            }
            set
            {
                // DateTime.Equals compares ticks and ignores Kind, so a value that differs only in
                // Kind returns here and the field keeps its earlier Kind. For example, an unset
                // field (0 ticks, Unspecified) assigned another 0-tick value stays Unspecified
                // rather than becoming Utc.
                if (_dataEHora.Equals(value))
                    return;

                // SpecifyKind relabels without converting: a Local value of 14:00 is stored as
                // 14:00 marked Utc, so the stored time is really UTC only if the caller's value
                // already was.
                _dataEHora = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                Alterar(PropertyNames.DataEHora);
            }
        }
        private int? _idFornecedor;
        public int? IdFornecedor
        {
            get => _idFornecedor;
            set
            {
                // Equals(object, object) boxes both nullables. Null against null matches and
                // returns, but null against 0 does not, so clearing the value to null and setting
                // it from null to 0 both call Alterar.
                if (Equals(_idFornecedor, value))
                    return;

                _idFornecedor = value;
                Alterar(PropertyNames.IdFornecedor);
            }
        }
        private string _placaDoVeiculo;
        public string PlacaDoVeiculo
        {
            get => _placaDoVeiculo;
            set
            {
                // Trailing spaces make strings differ here, so "ABC1234 " replacing "ABC1234" is
                // stored and reported as a change.
                if (string.Equals(_placaDoVeiculo, value))
                    return;

                _placaDoVeiculo = value;
                Alterar(PropertyNames.PlacaDoVeiculo);
            }
        }
        private int? _idPesagem;
        public int? IdPesagem
        {
            get => _idPesagem;
            set
            {
                // Same boxed comparison as IdFornecedor: null and 0 are different values, so each
                // move between them is reported.
                if (Equals(_idPesagem, value))
                    return;

                _idPesagem = value;
                Alterar(PropertyNames.IdPesagem);
            }
        }
        private decimal _pesoAmostraSuja;
        public decimal PesoAmostraSuja
        {
            get => _pesoAmostraSuja;
            set
            {
                // Decimal == compares numeric value and ignores scale, so replacing 1.0 with 1.00
                // returns here and the field keeps 1.0; a change of scale alone is never stored or
                // reported.
                if (_pesoAmostraSuja == value)
                    return;

                _pesoAmostraSuja = value;
                Alterar(PropertyNames.PesoAmostraSuja);
            }
        }
        private decimal _pesoAmostraLimpa;
        public decimal PesoAmostraLimpa
        {
            get => _pesoAmostraLimpa;
            set
            {
                if (_pesoAmostraLimpa == value)
                    return;

                _pesoAmostraLimpa = value;
                Alterar(PropertyNames.PesoAmostraLimpa);
            }
        }
        private decimal _pesoImpurezas;
        public decimal PesoImpurezas
        {
            get => _pesoImpurezas;
            set
            {
                // Each weight is stored on its own; setting this one leaves PesoAmostraSuja,
                // PesoAmostraLimpa and the other weights unchanged.
                if (_pesoImpurezas == value)
                    return;

                _pesoImpurezas = value;
                Alterar(PropertyNames.PesoImpurezas);
            }
        }
        private decimal _pesoQuebrados;
        public decimal PesoQuebrados
        {
            get => _pesoQuebrados;
            set
            {
                if (_pesoQuebrados == value)
                    return;

                _pesoQuebrados = value;
                Alterar(PropertyNames.PesoQuebrados);
            }
        }
        private decimal _pesoCarunchados;
        public decimal PesoCarunchados
        {
            get => _pesoCarunchados;
            set
            {
                if (_pesoCarunchados == value)
                    return;

                _pesoCarunchados = value;
                Alterar(PropertyNames.PesoCarunchados);
            }
        }
        private decimal _pesoArdidos;
        public decimal PesoArdidos
        {
            get => _pesoArdidos;
            set
            {
                if (_pesoArdidos == value)
                    return;

                _pesoArdidos = value;
                Alterar(PropertyNames.PesoArdidos);
            }
        }
        private decimal _pesoAvariados;
        public decimal PesoAvariados
        {
            get => _pesoAvariados;
            set
            {
                // PesoArdidosEAvariados has its own setter, so setting PesoArdidos and
                // PesoAvariados leaves it unchanged; callers set it directly.
                if (_pesoAvariados == value)
                    return;

                _pesoAvariados = value;
                Alterar(PropertyNames.PesoAvariados);
            }
        }
        private decimal _pesoArdidosEAvariados;
        public decimal PesoArdidosEAvariados
        {
            get => _pesoArdidosEAvariados;
            set
            {
                if (_pesoArdidosEAvariados == value)
                    return;

                _pesoArdidosEAvariados = value;
                Alterar(PropertyNames.PesoArdidosEAvariados);
            }
        }
        private decimal _pesoSadiosQuebrados;
        public decimal PesoSadiosQuebrados
        {
            get => _pesoSadiosQuebrados;
            set
            {
                if (_pesoSadiosQuebrados == value)
                    return;

                _pesoSadiosQuebrados = value;
                Alterar(PropertyNames.PesoSadiosQuebrados);
            }
        }
        private decimal _pesoGraosBons;
        public decimal PesoGraosBons
        {
            get => _pesoGraosBons;
            set
            {
                // A negative or zero weight passes the guard like any other decimal and is stored
                // as given.
                if (_pesoGraosBons == value)
                    return;

                _pesoGraosBons = value;
                Alterar(PropertyNames.PesoGraosBons);
            }
        }
        private decimal _percentualUmidade;
        public decimal PercentualUmidade
        {
            get => _percentualUmidade;
            set
            {
                // Percentages are unbounded decimals: 150 or -5 is stored and reported the same as
                // 12.5.
                if (_percentualUmidade == value)
                    return;

                _percentualUmidade = value;
                Alterar(PropertyNames.PercentualUmidade);
            }
        }
        private decimal _percentualAmostraSuja;
        public decimal PercentualAmostraSuja
        {
            get => _percentualAmostraSuja;
            set
            {
                if (_percentualAmostraSuja == value)
                    return;

                _percentualAmostraSuja = value;
                Alterar(PropertyNames.PercentualAmostraSuja);
            }
        }
        private decimal _percentualAmostraLimpa;
        public decimal PercentualAmostraLimpa
        {
            get => _percentualAmostraLimpa;
            set
            {
                if (_percentualAmostraLimpa == value)
                    return;

                _percentualAmostraLimpa = value;
                Alterar(PropertyNames.PercentualAmostraLimpa);
            }
        }
        private decimal _percentualImpurezas;
        public decimal PercentualImpurezas
        {
            get => _percentualImpurezas;
            set
            {
                if (_percentualImpurezas == value)
                    return;

                _percentualImpurezas = value;
                Alterar(PropertyNames.PercentualImpurezas);
            }
        }
        private decimal _percentualQuebrados;
        public decimal PercentualQuebrados
        {
            get => _percentualQuebrados;
            set
            {
                // As with the other decimals, 3.50 replacing 3.5 is equal by value and returns
                // here, keeping the earlier scale.
                if (_percentualQuebrados == value)
                    return;

                _percentualQuebrados = value;
                Alterar(PropertyNames.PercentualQuebrados);
            }
        }
        private decimal _percentualCarunchados;
        public decimal PercentualCarunchados
        {
            get => _percentualCarunchados;
            set
            {
                if (_percentualCarunchados == value)
                    return;

                _percentualCarunchados = value;
                Alterar(PropertyNames.PercentualCarunchados);
            }
        }
        private decimal _percentualArdidos;
        public decimal PercentualArdidos
        {
            get => _percentualArdidos;
            set
            {
                if (_percentualArdidos == value)
                    return;

                _percentualArdidos = value;
                Alterar(PropertyNames.PercentualArdidos);
            }
        }
        private decimal _percentualAvariados;
        public decimal PercentualAvariados
        {
            get => _percentualAvariados;
            set
            {
                if (_percentualAvariados == value)
                    return;

                _percentualAvariados = value;
                Alterar(PropertyNames.PercentualAvariados);
            }
        }
        private decimal _percentualArdidosEAvariados;
        public decimal PercentualArdidosEAvariados
        {
            get => _percentualArdidosEAvariados;
            set
            {
                // Setting PercentualArdidos or PercentualAvariados leaves this field unchanged.
                if (_percentualArdidosEAvariados == value)
                    return;

                _percentualArdidosEAvariados = value;
                Alterar(PropertyNames.PercentualArdidosEAvariados);
            }
        }
        private decimal _percentualSadiosQuebrados;
        public decimal PercentualSadiosQuebrados
        {
            get => _percentualSadiosQuebrados;
            set
            {
                if (_percentualSadiosQuebrados == value)
                    return;

                _percentualSadiosQuebrados = value;
                Alterar(PropertyNames.PercentualSadiosQuebrados);
            }
        }
        private decimal _percentualGraosBons;
        public decimal PercentualGraosBons
        {
            get => _percentualGraosBons;
            set
            {
                // A change here is reported even when the other percentages no longer add up with
                // it, since no setter compares one field with another.
                if (_percentualGraosBons == value)
                    return;

                _percentualGraosBons = value;
                Alterar(PropertyNames.PercentualGraosBons);
            }
        }
        private int _tipo;
        public int Tipo
        {
            get => _tipo;
            set
            {
                // Tipo accepts any int; the only test is whether it differs from the stored value.
                if (_tipo == value)
                    return;

                _tipo = value;
                Alterar(PropertyNames.Tipo);
            }
        }
        private string _numeroNotaFiscal;
        public string NumeroNotaFiscal
        {
            get => _numeroNotaFiscal;
            set
            {
                // The comparison is ordinal, so formatting differences such as a leading zero or a
                // separator count as a change.
                if (string.Equals(_numeroNotaFiscal, value))
                    return;

                _numeroNotaFiscal = value;
                Alterar(PropertyNames.NumeroNotaFiscal);
            }
        }
        private string _observacoes;
        public string Observacoes
        {
            get => _observacoes;
            set
            {
                // Null and an empty string are distinct here, so clearing text from null to "" or
                // back calls Alterar.
                if (string.Equals(_observacoes, value))
                    return;

                _observacoes = value;
                Alterar(PropertyNames.Observacoes);
            }
        }
        private string _prefixoDaBalanca;
        public string PrefixoDaBalanca
        {
            get => _prefixoDaBalanca;
            set
            {
                // Case counts in this ordinal comparison, so changing only letter case is stored
                // and reported.
                if (string.Equals(_prefixoDaBalanca, value))
                    return;

                _prefixoDaBalanca = value;
                Alterar(PropertyNames.PrefixoDaBalanca);
            }
        }
        private int? _numeroDoTicket;
        public int? NumeroDoTicket
        {
            get => _numeroDoTicket;
            set
            {
                // Boxed nullable comparison again: 5 replacing 5 returns here, while null
                // replacing 5 is a change.
                if (Equals(_numeroDoTicket, value))
                    return;

                _numeroDoTicket = value;
                Alterar(PropertyNames.NumeroDoTicket);
            }
        }
        private string _nomeDaEmpresa;
        public string NomeDaEmpresa
        {
            get => _nomeDaEmpresa;
            set
            {
                // This text is stored as given and not matched against IdEmpresa; each keeps its
                // own value and change report.
                if (string.Equals(_nomeDaEmpresa, value))
                    return;

                _nomeDaEmpresa = value;
                Alterar(PropertyNames.NomeDaEmpresa);
            }
        }
        private string _nomeDoFornecedor;
        public string NomeDoFornecedor
        {
            get => _nomeDoFornecedor;
            set
            {
                // This text is stored as given and not matched against IdFornecedor, so the two
                // can be changed one at a time.
                if (string.Equals(_nomeDoFornecedor, value))
                    return;

                _nomeDoFornecedor = value;
                Alterar(PropertyNames.NomeDoFornecedor);
            }
        }
    }
}
