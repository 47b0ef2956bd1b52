/*
 * Models a range of cheque numbers registered for one checking account, holding its bounds, its
 * registration date and the cheques created for it. Each setter raises a change notification only
 * when the value actually differs. Cheques added through AdicionaCheque subscribe to those
 * notifications, so later changes to the sequence reach them. Valida checks every number in the
 * inclusive range against the numbers the repository lists for the account and throws on any
 * overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Domain.Financeiro
{
    public class SequenciaDeChequesBO : BasicBO
    {
        private int contaCorrente;
        private DateTime registro;
        private int numeroInicial;
        private int numeroFinal;
        private List<ChequeBO> cheques;

        public int IdContaCorrente
        {
            get { return contaCorrente; }
            set
            {
                if (contaCorrente == value)
                {
                    return;
                }
                contaCorrente = value;
                NotifyPropertyChanged(PropertyNames.IdContaCorrente);
            }
        }

        public DateTime DataDeRegistro
        {
            get => registro;
            set
            {
                // DateTime.Equals compares ticks only, so values differing just in Kind count as
                // equal and raise no notification.
                if (DateTime.Equals(registro, value))
                {
                    return;
                }
                registro = value;
                NotifyPropertyChanged(PropertyNames.DataDeRegistro);
            }
        }

        public int NumeroInicial
        {
            get { return numeroInicial; }
            set
            {
                if (numeroInicial == value)
                {
                    return;
                }
                numeroInicial = value;
                NotifyPropertyChanged(PropertyNames.NumeroInicial);
            }
        }

        public int NumeroFinal
        {
            get { return numeroFinal; }
            set
            {
                if (numeroFinal == value)
                {
                    return;
                }
                numeroFinal = value;
                NotifyPropertyChanged(PropertyNames.NumeroFinal);
            }
        }

        public List<ChequeBO> Cheques
        {
            get => cheques;
            private set
            {
                // On lists Equals is reference equality, so assigning the same instance is a
                // no-op.
                if (Equals(cheques, value))
                {
                    return;
                }
                cheques = value;
                NotifyPropertyChanged(PropertyNames.Cheques);
            }
        }

        public SequenciaDeChequesBO()
        {
            Cheques = new List<ChequeBO>();
        }

        /// <summary>
        /// The cheque takes the sequence's current Id and Repositorio, and its SequenciaChanged
        /// handler is subscribed so later property changes here reach it; adding the same cheque
        /// twice subscribes it twice.
        /// </summary>
        public void AdicionaCheque(ChequeBO cheque)
        {
            Cheques.Add(cheque);
            cheque.IdSequencia = Id;
            cheque.Repositorio = Repositorio;
            this.PropertyChanged += cheque.SequenciaChanged;
        }

        public void Valida()
        {
            StringBuilder erros = new StringBuilder();
            
            var numerosEmUso = repositorio.Cheques.ListaNumeros(IdContaCorrente);
            Conjunto usados = new Conjunto(numerosEmUso);
            Conjunto novos = new Conjunto(NumeroInicial, NumeroFinal);

            // Example: range 100 to 103 gives 100, 101, 102, 103; if the account already uses 102
            // the intersection is non-empty and this throws.
            if (novos.Numeros.Intersect(usados.Numeros).Any())
            {
                throw new Exception("A conta corrente já possui cheques com os mesmos números da sequência!");
            }
            if (erros.Length > 0)
            {
                throw new Exception(erros.ToString());
            }
        }

        private class Conjunto
        {
            public List<int> Numeros { get; }

            public Conjunto(int numeroInicial, int numeroFinal)
            {
                Numeros = new List<int>();
                // Inclusive at both ends, so a start above the end yields no numbers and Valida
                // finds no conflict.
                for (int numero = numeroInicial; numero <= numeroFinal; numero++)
                {
                    Numeros.Add(numero);
                }
            }

            public Conjunto(List<int> numeros)
            {
                Numeros = numeros;
            }
        }
    }
}
