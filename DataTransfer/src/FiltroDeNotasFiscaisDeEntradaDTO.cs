/*
 * Holds a query filter made of a period, three on/off flags and three lists of integer ids,
 * raising PropertyChanged whenever a setter actually changes a value so bound views can refresh.
 * The flags and their id lists are independent properties, and nothing here links one to the
 * other. Copia writes every property of one instance into another through the public setters, so
 * the target raises its own change events. Clona builds a fresh instance and fills it with Copia,
 * which gives a copy whose id lists are separate from the source's.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DataTransfer.DTO
{
    public class FiltroDeNotasFiscaisDeEntradaDTO : INotifyPropertyChanged
    {
        private bool _isFiltrarEmpresas;
        private bool _isFiltrarFornecedores;
        private bool _isFiltrarLocaisDeArmazenagem;
        private BasicPeriodoDTO _periodo;
        private List<int> _idsEmpresas;
        private List<int> _idsFornecedores;
        private List<int> _idsLocaisDeArmazenagem;

        public bool IsFiltrarEmpresas
        {
            get
            {
                return _isFiltrarEmpresas; 
            }

            set
            {
                // Each setter returns early when the new value equals the current one, so
                // assigning an unchanged value raises no event; all seven properties follow this
                // pattern.
                if (_isFiltrarEmpresas == value)
                    return;

                _isFiltrarEmpresas = value;
                RaisePropertyChanged(nameof(IsFiltrarEmpresas));
            }
        }

        public bool IsFiltrarFornecedores
        {
            get
            {
                return _isFiltrarFornecedores;
            }

            set
            {
                if (_isFiltrarFornecedores == value)
                    return;

                _isFiltrarFornecedores = value;
                RaisePropertyChanged(nameof(IsFiltrarFornecedores));
            }
        }

        public bool IsFiltrarLocaisDeArmazenagem
        {
            get
            {
                return _isFiltrarLocaisDeArmazenagem;
            }

            set
            {
                if (_isFiltrarLocaisDeArmazenagem == value)
                    return;

                _isFiltrarLocaisDeArmazenagem = value;
                RaisePropertyChanged(nameof(IsFiltrarLocaisDeArmazenagem));
            }
        }


        public BasicPeriodoDTO Periodo
        {
            get
            {
                return _periodo;
            }

            set
            {
                if (Equals(_periodo, value))
                    return;

                _periodo = value;
                RaisePropertyChanged(nameof(Periodo));
            }
        }

        public List<int> IdsEmpresas
        {
            get
            {
                return _idsEmpresas;
            }

            set
            {
                // For List<int>, Equals compares references, so assigning the same list instance
                // raises nothing. Adding or removing items in place raises nothing either; assign
                // a new list to notify listeners.
                if (Equals(_idsEmpresas, value))
                    return;

                _idsEmpresas = value;
                RaisePropertyChanged(nameof(IdsEmpresas));
            }
        }


        public List<int> IdsFornecedores
        {
            get
            {
                return _idsFornecedores;
            }

            set
            {
                if (Equals(_idsFornecedores, value))
                    return;

                _idsFornecedores = value;
                RaisePropertyChanged(nameof(IdsFornecedores));
            }
        }

        public List<int> IdsLocaisDeArmazenagem
        {
            get
            {
                return _idsLocaisDeArmazenagem;
            }

            set
            {
                if (Equals(_idsLocaisDeArmazenagem, value))
                    return;

                _idsLocaisDeArmazenagem = value;
                RaisePropertyChanged(nameof(IdsLocaisDeArmazenagem));
            }
        }


        /// <summary>
        /// Needs origem.Periodo and all three id lists to be non-null, or it throws
        /// NullReferenceException. A null Periodo fails before destino changes, but a null
        /// IdsFornecedores fails after Periodo, the flags and IdsEmpresas are already written.
        /// </summary>
        public static void Copia(
            FiltroDeNotasFiscaisDeEntradaDTO origem,
            FiltroDeNotasFiscaisDeEntradaDTO destino)
        {
            destino.Periodo = origem.Periodo.Clone();
            destino.IsFiltrarEmpresas = origem.IsFiltrarEmpresas;
            destino.IsFiltrarFornecedores = origem.IsFiltrarFornecedores;
            destino.IsFiltrarLocaisDeArmazenagem = origem.IsFiltrarLocaisDeArmazenagem;
            // ToList builds a new list, so later edits to either instance's list do not reach the
            // other. Because the instance is new, the reference check in the setter always fails,
            // and the event fires even when the contents match.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.IdsFornecedores = origem.IdsFornecedores.ToList();
            destino.IdsLocaisDeArmazenagem = origem.IdsLocaisDeArmazenagem.ToList();
        }

        /// <summary>
        /// The new instance has no subscribers yet, so the events Copia raises reach no one. The
        /// same non-null rules as Copia apply to this instance.
        /// </summary>
        public FiltroDeNotasFiscaisDeEntradaDTO Clona()
        {
            var retorno = new FiltroDeNotasFiscaisDeEntradaDTO();
            Copia(this, retorno);
            return retorno;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Reading the event into a local first means a handler that unsubscribes on another
            // thread between the null check and the call cannot cause a null invoke.
            var propertyChangedEventHandler = PropertyChanged;
            propertyChangedEventHandler?.Invoke(this, eventArgs);
        }
    }
}
