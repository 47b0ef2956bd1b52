/*
 * Holds a grain-receiving dashboard as six tables of rows, each grouping loads by a different key.
 * Calcula asks each table to append a TOTAL row. The TOTAL row sums load counts and weights over
 * the existing rows. Its interval is an average of the rows' intervals weighted by their load
 * counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infra;

namespace DataTransfer.DTO
{
    public class PainelDaRecepcaoDeGraosDTO : DTOBase
    {
        public Quadro QuadroPorData { get; set; }
        public Quadro QuadroPorProdutor { get; set; }
        public Quadro QuadroPorFazenda { get; set; }
        public Quadro QuadroPorTalhao { get; set; }
        public Quadro QuadroPorVeiculo { get; set; }
        public Quadro QuadroPorCadpro { get; set; }

        /// <summary>
        /// All six tables must be set before this is called, since each is dereferenced directly
        /// and a null one throws NullReferenceException.
        /// </summary>
        public void Calcula()
        {
            QuadroPorData.CalculaTotais();
            QuadroPorProdutor.CalculaTotais();
            QuadroPorFazenda.CalculaTotais();
            QuadroPorTalhao.CalculaTotais();
            QuadroPorVeiculo.CalculaTotais();
            QuadroPorCadpro.CalculaTotais();
        }

        public class Quadro
        {
            public List<Item> Itens { get; set; }
            public Item Total { get; set; }

            public void CalculaTotais()
            {
                // The initializer's sums run before the Add below, so the new TOTAL row is not
                // counted in its own figures.
                var total = new Item
                {
                    Descricao = "TOTAL",
                    NumeroDeCargas = Itens.Sum(i => i.NumeroDeCargas),
                    IntervaloEntreCargas = calculaMediaPonderadaDoIntervaloEntreCargas(),
                    Peso = Itens.Sum(i => i.Peso)
                };

                Itens.Add(total);
            }

            /// <summary>
            /// Weights each row's interval by its load count and divides by the total load count
            /// with integer division, which truncates. Rows (10 min, 2 loads) and (40 min, 1 load)
            /// give (20 + 40) / 3 = 20.
            /// </summary>
            private int calculaMediaPonderadaDoIntervaloEntreCargas()
            {
                var numeroDeCargas = Itens.Sum(i => i.NumeroDeCargas);
                // With no loads at all the average is 0, which also keeps the division below from
                // dividing by zero.
                if (numeroDeCargas == 0) return 0;

                var numeroPonderadoDoInterlaoEntreCargas = Itens.Sum(i => i.IntervaloEntreCargas * i.NumeroDeCargas);

                var intervaloEntreCargas = numeroPonderadoDoInterlaoEntreCargas / numeroDeCargas;
                return intervaloEntreCargas;
            }
        }

        public class Item
        {
            public string Descricao { get; set; }
            public int NumeroDeCargas { get; set; }
            /// <summary>
            /// The value is in minutes, and each assignment refreshes the formatted text, so both
            /// stay in step.
            /// </summary>
            public int IntervaloEntreCargas
            {
                get { return intervaloEntreCargas; }
                set
                {
                    intervaloEntreCargas = value;
                    var t = new TimeSpan(0, intervaloEntreCargas, 0);
                    // A day prefix appears only from 1440 minutes up: 90 gives "01:30" and 1500
                    // gives "1.01:00".
                    IntervaloEntreCargasFormatado = $"{(t.Days > 0 ? t.Days + "." : "")}{t.Hours:00}:{t.Minutes:00}";
                }
            }
            public string IntervaloEntreCargasFormatado { get; private set; }
            public int Peso { get; set; }

            private int intervaloEntreCargas;
        }
    }
}
