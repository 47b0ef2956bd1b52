/*
 * Maps a record with a name, a text status and several account ids to a table through LINQ to SQL,
 * alongside a list of DescontoEmFaturaPadrao rows and unmapped display values for three accounts.
 * Setters store a value and call OnPropertyChanged only when it differs from the stored one.
 * Status is a bool view over the Situacao text: reading it compares Situacao with "Ativo", and
 * writing it rewrites Situacao, whose setter then notifies both Status and Situacao. The Descontos
 * list is not mapped, so it stays null until assigned.
 */
using System.ComponentModel;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace Domain.entity
{
    [Table]
    public class FaturaPadrao : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idContaReceita;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idContaDescontoComercial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? idContaReceitaFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? idUnidadeDeNegocioFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private BindingList<DescontoEmFaturaPadrao> descontos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int codigoReduzidoDaContaDeReceita;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string classificacaoDaContaDeReceita;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDaContaDeReceita;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int codigoReduzidoDaContaDeReceitaComFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string classificacaoDaContaDeReceitaComFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDaContaDeReceitaComFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int codigoReduzidoDaContaDeDescontoComercial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string classificacaoDaContaDeDescontoComercial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDaContaDeDescontoComercial;

        /// <summary>
        /// The database assigns Id on insert and LINQ to SQL writes it back through this setter; a
        /// new object reads 0 until then.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return id;
            }

            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    OnPropertyChanged(PropertyNames.Id);
                }
            }
        }

        /// <summary>
        /// LINQ to SQL uses this version value in update and delete conditions and refreshes it
        /// after writes; the != compares array references, not bytes.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return timeStamp;
            }

            set
            {
                if (this.timeStamp != value)
                {
                    this.timeStamp = value;
                    OnPropertyChanged(PropertyNames.TimeStamp);
                }
            }
        }

        [Column]
        public string Nome
        {
            get
            {
                return nome;
            }

            set
            {
                if (this.nome != value)
                {
                    this.nome = value;
                    OnPropertyChanged(PropertyNames.Nome);
                }
            }
        }

        [Column]
        public string Situacao
        {
            get
            {
                return situacao;
            }

            set
            {
                // Status is computed from Situacao, so it is notified first; any change of text
                // raises Status, even one between two texts other than "Ativo" where Status stays
                // false.
                if (this.situacao != value)
                {
                    this.situacao = value;
                    OnPropertyChanged(PropertyNames.Status);
                    OnPropertyChanged(PropertyNames.Situacao);
                }
            }
        }

        /// <summary>
        /// IdContaReceita and IdContaDescontoComercial are non-nullable int columns, so a new
        /// object holds 0 in each until assigned, unlike the two nullable frete ids below.
        /// </summary>
        [Column]
        public int IdContaReceita
        {
            get
            {
                return idContaReceita;
            }

            set
            {
                if (this.idContaReceita != value)
                {
                    this.idContaReceita = value;
                    OnPropertyChanged(PropertyNames.IdContaReceita);
                }
            }
        }

        [Column]
        public int IdContaDescontoComercial
        {
            get
            {
                return idContaDescontoComercial;
            }

            set
            {
                if (this.idContaDescontoComercial != value)
                {
                    this.idContaDescontoComercial = value;
                    OnPropertyChanged(PropertyNames.IdContaDescontoComercial);
                }
            }
        }

        /// <summary>
        /// With lifted comparison, null != null is false and null != 5 is true, so moving from null
        /// to a number or back raises a notification, while null to null does not.
        /// </summary>
        [Column]
        public int? IdContaReceitaFrete
        {
            get
            {
                return idContaReceitaFrete;
            }

            set
            {
                if (this.idContaReceitaFrete != value)
                {
                    this.idContaReceitaFrete = value;
                    OnPropertyChanged(PropertyNames.IdContaReceitaFrete);
                }
            }
        }

        [Column]
        public int? IdUnidadeDeNegocioFrete
        {
            get
            {
                return idUnidadeDeNegocioFrete;
            }

            set
            {
                if (this.idUnidadeDeNegocioFrete != value)
                {
                    this.idUnidadeDeNegocioFrete = value;
                    OnPropertyChanged(PropertyNames.IdUnidadeDeNegocioFrete);
                }
            }
        }

        /// <summary>
        /// Descontos has neither [Column] nor an association mapping, so LINQ to SQL does not fill
        /// it. The setter compares list references: adding or removing items in the same list
        /// raises no Descontos notification here, only the list's own ListChanged events.
        /// </summary>
        public BindingList<DescontoEmFaturaPadrao> Descontos
        {
            get
            {
                return descontos;
            }

            set
            {
                if (this.descontos != value)
                {
                    this.descontos = value;
                    OnPropertyChanged(PropertyNames.Descontos);
                }
            }
        }

        /// <summary>
        /// The nine properties from here to NomeDaContaDeDescontoComercial are not columns; they
        /// come in three groups of CodigoReduzido, Classificacao and Nome values, start at 0 or
        /// null, and change only through their setters.
        /// </summary>
        public int CodigoReduzidoDaContaDeReceita
        {
            get
            {
                return codigoReduzidoDaContaDeReceita;
            }

            set
            {
                if (this.codigoReduzidoDaContaDeReceita != value)
                {
                    this.codigoReduzidoDaContaDeReceita = value;
                    OnPropertyChanged(PropertyNames.CodigoReduzidoDaContaDeReceita);
                }
            }
        }

        public string ClassificacaoDaContaDeReceita
        {
            get
            {
                return classificacaoDaContaDeReceita;
            }

            set
            {
                if (this.classificacaoDaContaDeReceita != value)
                {
                    this.classificacaoDaContaDeReceita = value;
                    OnPropertyChanged(PropertyNames.ClassificacaoDaContaDeReceita);
                }
            }
        }

        public string NomeDaContaDeReceita
        {
            get
            {
                return nomeDaContaDeReceita;
            }

            set
            {
                if (this.nomeDaContaDeReceita != value)
                {
                    this.nomeDaContaDeReceita = value;
                    OnPropertyChanged(PropertyNames.NomeDaContaDeReceita);
                }
            }
        }

        public int CodigoReduzidoDaContaDeReceitaComFrete
        {
            get
            {
                return codigoReduzidoDaContaDeReceitaComFrete;
            }

            set
            {
                if (this.codigoReduzidoDaContaDeReceitaComFrete != value)
                {
                    this.codigoReduzidoDaContaDeReceitaComFrete = value;
                    OnPropertyChanged(PropertyNames.CodigoReduzidoDaContaDeReceitaComFrete);
                }
            }
        }

        public string ClassificacaoDaContaDeReceitaComFrete
        {
            get
            {
                return classificacaoDaContaDeReceitaComFrete;
            }

            set
            {
                if (this.classificacaoDaContaDeReceitaComFrete != value)
                {
                    this.classificacaoDaContaDeReceitaComFrete = value;
                    OnPropertyChanged(PropertyNames.ClassificacaoDaContaDeReceitaComFrete);
                }
            }
        }

        public string NomeDaContaDeReceitaComFrete
        {
            get
            {
                return nomeDaContaDeReceitaComFrete;
            }

            set
            {
                if (this.nomeDaContaDeReceitaComFrete != value)
                {
                    this.nomeDaContaDeReceitaComFrete = value;
                    OnPropertyChanged(PropertyNames.NomeDaContaDeReceitaComFrete);
                }
            }
        }

        public int CodigoReduzidoDaContaDeDescontoComercial
        {
            get
            {
                return codigoReduzidoDaContaDeDescontoComercial;
            }

            set
            {
                if (this.codigoReduzidoDaContaDeDescontoComercial != value)
                {
                    this.codigoReduzidoDaContaDeDescontoComercial = value;
                    OnPropertyChanged(PropertyNames.CodigoReduzidoDaContaDeDescontoComercial);
                }
            }
        }

        public string ClassificacaoDaContaDeDescontoComercial
        {
            get
            {
                return classificacaoDaContaDeDescontoComercial;
            }

            set
            {
                if (this.classificacaoDaContaDeDescontoComercial != value)
                {
                    this.classificacaoDaContaDeDescontoComercial = value;
                    OnPropertyChanged(PropertyNames.ClassificacaoDaContaDeDescontoComercial);
                }
            }
        }

        public string NomeDaContaDeDescontoComercial
        {
            get
            {
                return nomeDaContaDeDescontoComercial;
            }

            set
            {
                if (this.nomeDaContaDeDescontoComercial != value)
                {
                    this.nomeDaContaDeDescontoComercial = value;
                    OnPropertyChanged(PropertyNames.NomeDaContaDeDescontoComercial);
                }
            }
        }

        /// <summary>
        /// Not a column; true only when Situacao equals "Ativo" exactly under case-sensitive
        /// comparison, so null, "ativo" or any other text reads as false.
        /// </summary>
        public bool Status
        {
            get
            {
                return Situacao == "Ativo";
            }
            set
            {
                // This check decides whether anything is written: with Situacao "Inativo", setting
                // true stores "Ativo"; with any text other than "Ativo" or "Inativo", setting
                // false does nothing because Status is already false, so that text stays.
                if (Status != value)
                {
                    Situacao = value ? "Ativo" : "Inativo";

                    // Situacao's setter has already raised Status and Situacao, so a change made
                    // through this property notifies Status twice: for "Inativo" set to true, the
                    // order is Status, Situacao, Status.
                    OnPropertyChanged(PropertyNames.Status);
                }
            }
        }
    }
}
