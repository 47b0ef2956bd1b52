/*
 * Holds one set of values as a mutable business object. Each public setter stores a value only
 * when it differs from the current one, then raises a change notification named by a PropertyNames
 * constant. Atualiza copies an AnaliseDeSoloMacroDTO into the object through those same setters. A
 * listener therefore sees one notification per value that actually changed and none for values
 * that match. No setter checks ranges or relations between values, so whatever the DTO carries is
 * stored.
 */
namespace Domain.ControleAgricola
{
    using System;
    using Constants;
    using DataTransfer.DTO;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Extends BasicBO, which provides NotifyPropertyChanged and the TimeStamp property that
    /// Atualiza sets.
    /// </summary>
    public class AnaliseDeSoloMacroBO : BasicBO
    {
        /// <summary>
        /// Backing fields start at their type defaults (0, default DateTime, null string). They are
        /// written only through the matching setters, so writing one directly would skip its change
        /// notification.
        /// </summary>
        private int _IdTalhao;
        private DateTime _DataDaAmostragem;
        private DateTime _DataDoLaudo;
        private int _IdLaboratorio;
        private string _NumeroDaAmostra;
        private int _Profundidade;
        private int _NumeroDoLaboratorio;
        private decimal _PhCaCl2;
        private decimal _PhSmp;
        private decimal _Hal;
        private decimal _Al;
        private decimal _C;
        private decimal _N;
        private decimal _Mo;
        private decimal _PMehlich;
        private decimal _PResina;
        private decimal _K;
        private decimal _Ca;
        private decimal _Mg;
        private decimal _S;
        private decimal _Ctc;
        private decimal _V;

        /// <summary>
        /// Every int property uses this guard: an equal value returns early. Assigning 5 over 5
        /// stores nothing and raises no event, while 5 to 6 stores the value and notifies once.
        /// </summary>
        public int IdTalhao
        {
            get => _IdTalhao;
            set
            {
                if (_IdTalhao == value) return;
                _IdTalhao = value;
                NotifyPropertyChanged(PropertyNames.IdTalhao);
            }
        }

        /// <summary>
        /// DateTime.Equals compares ticks only. A new value that differs solely in Kind (Utc versus
        /// Local with the same ticks) counts as equal and is dropped, so the old Kind stays in
        /// place.
        /// </summary>
        public DateTime DataDaAmostragem
        {
            get => _DataDaAmostragem;
            set
            {
                if (_DataDaAmostragem.Equals(value)) return;
                _DataDaAmostragem = value;
                NotifyPropertyChanged(PropertyNames.DataDaAmostragem);
            }
        }

        public DateTime DataDoLaudo
        {
            get => _DataDoLaudo;
            set
            {
                if (_DataDoLaudo.Equals(value)) return;
                _DataDoLaudo = value;
                NotifyPropertyChanged(PropertyNames.DataDoLaudo);
            }
        }

        public int IdLaboratorio
        {
            get => _IdLaboratorio;
            set
            {
                if (_IdLaboratorio == value) return;
                _IdLaboratorio = value;
                NotifyPropertyChanged(PropertyNames.IdLaboratorio);
            }
        }

        /// <summary>
        /// String == compares by value, so assigning null over null, or an equal but separate
        /// string instance, raises nothing. Null and the empty string count as different and do
        /// notify.
        /// </summary>
        public string NumeroDaAmostra
        {
            get => _NumeroDaAmostra;
            set
            {
                if (_NumeroDaAmostra == value) return;
                _NumeroDaAmostra = value;
                NotifyPropertyChanged(PropertyNames.NumeroDaAmostra);
            }
        }

        public int Profundidade
        {
            get => _Profundidade;
            set
            {
                if (_Profundidade == value) return;
                _Profundidade = value;
                NotifyPropertyChanged(PropertyNames.Profundidade);
            }
        }

        public int NumeroDoLaboratorio
        {
            get => _NumeroDoLaboratorio;
            set
            {
                if (_NumeroDoLaboratorio == value) return;
                _NumeroDoLaboratorio = value;
                NotifyPropertyChanged(PropertyNames.NumeroDoLaboratorio);
            }
        }

        /// <summary>
        /// Decimal equality ignores scale, so assigning 7.00 over 7.0 is treated as no change. The
        /// field keeps 7.0, and its text form keeps one decimal place. The same holds for every
        /// decimal property below.
        /// </summary>
        public decimal PhCaCl2
        {
            get => _PhCaCl2;
            set
            {
                if (_PhCaCl2.Equals(value)) return;
                _PhCaCl2 = value;
                NotifyPropertyChanged(PropertyNames.PhCaCl2);
            }
        }

        public decimal PhSmp
        {
            get => _PhSmp;
            set
            {
                if (_PhSmp.Equals(value)) return;
                _PhSmp = value;
                NotifyPropertyChanged(PropertyNames.PhSmp);
            }
        }

        public decimal Hal
        {
            get => _Hal;
            set
            {
                if (_Hal.Equals(value)) return;
                _Hal = value;
                NotifyPropertyChanged(PropertyNames.Hal);
            }
        }

        public decimal Al
        {
            get => _Al;
            set
            {
                if (_Al.Equals(value)) return;
                _Al = value;
                NotifyPropertyChanged(PropertyNames.Al);
            }
        }

        public decimal C
        {
            get => _C;
            set
            {
                if (_C.Equals(value)) return;
                _C = value;
                NotifyPropertyChanged(PropertyNames.C);
            }
        }

        public decimal N
        {
            get => _N;
            set
            {
                if (_N.Equals(value)) return;
                _N = value;
                NotifyPropertyChanged(PropertyNames.N);
            }
        }

        public decimal Mo
        {
            get => _Mo;
            set
            {
                if (_Mo.Equals(value)) return;
                _Mo = value;
                NotifyPropertyChanged(PropertyNames.Mo);
            }
        }

        public decimal PMehlich
        {
            get => _PMehlich;
            set
            {
                if (_PMehlich.Equals(value)) return;
                _PMehlich = value;
                NotifyPropertyChanged(PropertyNames.PMehlich);
            }
        }

        public decimal PResina
        {
            get => _PResina;
            set
            {
                if (_PResina.Equals(value)) return;
                _PResina = value;
                NotifyPropertyChanged(PropertyNames.PResina);
            }
        }

        public decimal K
        {
            get => _K;
            set
            {
                if (_K.Equals(value)) return;
                _K = value;
                NotifyPropertyChanged(PropertyNames.K);
            }
        }

        public decimal Ca
        {
            get => _Ca;
            set
            {
                if (_Ca.Equals(value)) return;
                _Ca = value;
                NotifyPropertyChanged(PropertyNames.Ca);
            }
        }

        public decimal Mg
        {
            get => _Mg;
            set
            {
                if (_Mg.Equals(value)) return;
                _Mg = value;
                NotifyPropertyChanged(PropertyNames.Mg);
            }
        }

        public decimal S
        {
            get => _S;
            set
            {
                if (_S.Equals(value)) return;
                _S = value;
                NotifyPropertyChanged(PropertyNames.S);
            }
        }

        public decimal Ctc
        {
            get => _Ctc;
            set
            {
                if (_Ctc.Equals(value)) return;
                _Ctc = value;
                NotifyPropertyChanged(PropertyNames.Ctc);
            }
        }

        public decimal V
        {
            get => _V;
            set
            {
                if (_V.Equals(value)) return;
                _V = value;
                NotifyPropertyChanged(PropertyNames.V);
            }
        }

        /// <summary>
        /// Overwrites every value from the DTO, including any zeros or nulls it carries, and never
        /// assigns Id. A null DTO throws NullReferenceException on the first read, before anything
        /// changes. Notifications fire in the order of these assignments, one for each value that
        /// differs.
        /// </summary>
        public void Atualiza(AnaliseDeSoloMacroDTO analiseDTO)
        {
            IdTalhao = analiseDTO.IdTalhao;
            DataDaAmostragem = analiseDTO.DataDaAmostragem;
            DataDoLaudo = analiseDTO.DataDoLaudo;
            IdLaboratorio = analiseDTO.IdLaboratorio;
            NumeroDaAmostra = analiseDTO.NumeroDaAmostra;
            Profundidade = analiseDTO.Profundidade;
            NumeroDoLaboratorio = analiseDTO.NumeroDoLaboratorio;
            PhCaCl2 = analiseDTO.PhCaCl2;
            PhSmp = analiseDTO.PhSmp;
            Hal = analiseDTO.Hal;
            Al = analiseDTO.Al;
            C = analiseDTO.C;
            // Ca is copied ahead of N, Mo and the rest rather than in declaration order, so
            // listeners see its notification earlier than the field order suggests.
            Ca = analiseDTO.Ca;
            N = analiseDTO.N;
            Mo = analiseDTO.Mo;
            PMehlich = analiseDTO.PMehlich;
            PResina = analiseDTO.PResina;
            K = analiseDTO.K;
            Mg = analiseDTO.Mg;
            S = analiseDTO.S;
            Ctc = analiseDTO.Ctc;
            V = analiseDTO.V;
            // TimeStamp is assigned last and is the only value here whose setter lives in BasicBO,
            // so whether it notifies depends on that base class.
            TimeStamp = analiseDTO.TimeStamp;
        }
    }
}
