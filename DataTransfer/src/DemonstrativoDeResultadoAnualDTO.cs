/*
 * Shapes the yearly income statement: a header of filter descriptions and a tree of accounts, each
 * with its DRE group, nature, EBITDA flag and total value. Child lines nest in Detalhes, and every
 * list and dictionary starts empty.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class DemonstrativoDeResultadoAnualDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class CabecalhoDTO
        {
            public string AnoAgricola { get; set; }
            public string Empresas { get; set; }
            /// <summary>
            /// This is kept as a string for the header text, not as a bool.
            /// </summary>
            public string IncluirLancamentosSemUnidadeDefinida { get; set; }
            public string Unidades { get; set; }
            /// <summary>
            /// It starts empty, and adding the same key twice with Add throws.
            /// </summary>
            public Dictionary<string, string> Descricoes { get; set; } = new Dictionary<string, string>();
        }

        [AddINotifyPropertyChangedInterface]
        public class DetalheDTO
        {
            public string Classificacao { get; set; }
            /// <summary>
            /// Child lines go here, so a leaf holds an empty list rather than null; Grau holds the
            /// line's depth as given.
            /// </summary>
            public List<DetalheDTO> Detalhes { get; set; } = new List<DetalheDTO>();
            public int Grau { get; set; }
            public string GrupoDoDRE { get; set; }
            public int IdConta { get; set; }
            public bool IsEbitda { get; set; }
            public string Natureza { get; set; }
            public string NomeDaConta { get; set; }
            public decimal ValorTotal { get; set; }
        }

        public CabecalhoDTO Cabecalho { get; set; }
        public List<DetalheDTO> Detalhes { get; set; } = new List<DetalheDTO>();
    }
}
