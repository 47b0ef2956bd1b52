/*
 * Carries a list of batch records, each with a lot number, a decimal quantity, an order id, four
 * weights in kilograms and references to nested item, farm, storage-location and log objects. The
 * types are plain holders with no logic apart from the log's timestamp setter. Every class
 * declares PropertyChanged, so instances can go wherever an INotifyPropertyChanged is expected.
 */
namespace DataTransfer.DTO
{
    using System.ComponentModel;

    public class MisturasEArmazenagensDeRacoesDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// No constructor creates this list, so it stays null until a caller assigns one.
        /// </summary>
        public System.Collections.Generic.List<BateladaDTO> Bateladas { get; set; }

        public class BateladaDTO : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get; set; }
            public int NumeroDaBatelada { get; set; }
            public string NumeroDoLote { get; set; }
            public decimal QuantidadeDeRacao { get; set; }
            public int IdPedido { get; set; }

            public ItemDeEstoqueDTO Racao { get; set; }
            public GranjaDTO Granja { get; set; }
            public LocalDeArmazenagemDTO LocalDeArmazenagem { get; set; }
            public LogDTO Log { get; set; }

            /// <summary>
            /// No code here relates these four weights to QuantidadeDeRacao or to each other.
            /// </summary>
            public decimal PesoMedicamentosKg { get; set; }
            public decimal PesoMicroKg { get; set; }
            public decimal PesoMesoKg { get; set; }
            public decimal PesoMacroKg { get; set; }
        }

        public class ItemDeEstoqueDTO : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get; set; }
            public string Nome { get; set; }
            public string Categoria { get; set; }
        }

        public class GranjaDTO : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get; set; }
            public string Nome { get; set; }
        }

        public class LocalDeArmazenagemDTO : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get; set; }
            public string Nome { get; set; }
        }

        public class LogDTO : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public string NomeDoUsuario { get; set; }
            /// <summary>
            /// This is the public backing field for DataEHora, and writing it directly skips the
            /// ToUtc call in that setter.
            /// </summary>
            public System.DateTime dataEHora;
            public System.DateTime DataEHora
            {
                get
                {
                    return dataEHora;
                }
                set
                {
                    // Each assigned value passes through ToUtc, and whatever it returns is what
                    // the getter later hands back.
                    dataEHora = Infra.TypeExtension.DateTimeExtension.ToUtc(value);
                }
            }
        }
    }
}
