using Constants;
using Domain.entity;
using Infra;
using MySql.Data.MySqlClient;
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace DataAccess.Entity
{
	/// <summary>
	/// Maps the EventoNuntec table. Each row holds one incoming event: its time, its origin, its
	/// raw data and any exceptions recorded for it.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="EventoNuntec")]
	public class EventoNuntecEntity : BasicEntity
	{
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _Id;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private byte[] _TimeStamp;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.DateTime _DataEHora;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _Origem;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _Dados;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _Excecoes;

		/// <summary>
		/// The database generates the key, so on a new entity this value is only meaningful after
		/// the insert has been submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true, IsDbGenerated=true)]
		public override int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				if ((this._Id != value))
				{
					this._Id = value;
                    // The notification is raised after the field is written, and only when the
                    // value really differs, so setting the same Id twice raises it once.
                    NotifyPropertyChanging(BO.EventoNuntec.Id);
				}
			}
		}
		
		/// <summary>
		/// IsVersion makes LINQ to SQL use this column for optimistic concurrency. An update or
		/// delete fails with a conflict if the stored row version no longer matches the value held
		/// here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion=true)]
		public override byte[] TimeStamp
		{
			get
			{
				return this._TimeStamp;
			}
			set
			{
				// The byte array is compared by reference, not by content. Assigning a new array
				// with the same bytes still counts as a change and raises the notification.
				if ((global::System.Object.ReferenceEquals(this._TimeStamp, value) != true))
				{
					this._TimeStamp = value;
                    NotifyPropertyChanging(BO.EventoNuntec.TimeStamp);
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public System.DateTime DataEHora
		{
			get
			{
				return this._DataEHora;
			}
			set
			{
				if ((this._DataEHora != value))
				{
					this._DataEHora = value;
                    NotifyPropertyChanging(BO.EventoNuntec.DataEHora);
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public string Origem
		{
			get
			{
				return this._Origem;
			}
			set
			{
				// String comparison is by value, so assigning an equal string raises no
				// notification. A change between null and an empty string does count as a change.
				if ((this._Origem != value))
				{
					this._Origem = value;
                    NotifyPropertyChanging(BO.EventoNuntec.Origem);
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public string Dados
		{
			get
			{
				return this._Dados;
			}
			set
			{
				if ((this._Dados != value))
				{
					this._Dados = value;
                    NotifyPropertyChanging(BO.EventoNuntec.Dados);
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public string Excecoes
		{
			get
			{
				return this._Excecoes;
			}
			set
			{
				if ((this._Excecoes != value))
				{
					this._Excecoes = value;
                    NotifyPropertyChanging(BO.EventoNuntec.Excecoes);
				}
			}
		}
	}

    /// <summary>
    /// Maps one feed-batch dosage. It links a batch, a feed, a farm and the prescription it was
    /// dosed against, and records the batch quantity and who dosed it and when.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "DosagemDeMedicamentosParaRacao")]
    public class DosagemDeMedicamentosParaRacaoEntity : BasicEntity
    {

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Id;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdBatelada;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdRacao;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdGranja;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdPrescricao;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _QuantidadeDeRacaoDaBatelada;

        /// <summary>
        /// Nullable, so a dosage may be stored without a user and without a time.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<int> _IdUsuario;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _DataEHora;

        /// <summary>
        /// The key is generated by the database; it is 0 until the insert is submitted.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if ((this._Id != value))
                {
                    this._Id = value;
                    NotifyPropertyChanging(BO.DosagemDeMedicamentosParaRacao.Id);
                }
            }
        }

        /// <summary>
        /// Version column used for optimistic concurrency, as in the other entities.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
                if ((global::System.Object.ReferenceEquals(this._TimeStamp, value) != true))
                {
                    this._TimeStamp = value;
                    NotifyPropertyChanging(BO.DosagemDeMedicamentosParaRacao.TimeStamp);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdBatelada
        {
            get
            {
                return this._IdBatelada;
            }
            set
            {
                if ((this._IdBatelada != value))
                {
                    this._IdBatelada = value;
                    NotifyPropertyChanging(BO.DosagemDeMedicamentosParaRacao.IdBatelada);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdRacao
        {
            get
            {
                return this._IdRacao;
            }
            set
            {
                if ((this._IdRacao != value))
                {
                    this._IdRacao = value;
                    NotifyPropertyChanging(BO.DosagemDeMedicamentosParaRacao.IdRacao);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdGranja
        {
            get
            {
                return this._IdGranja;
            }
            set
            {
                if ((this._IdGranja != value))
                {
                    this._IdGranja = value;
                    NotifyPropertyChanging(BO.DosagemDeMedicamentosParaRacao.IdGranja);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdPrescricao
        {
            get
            {
                return this._IdPrescricao;
            }
            set
            {
                if ((this._IdPrescricao != value))
                {
                    this._IdPrescricao = value;
                    NotifyPropertyChanging(BO.DosagemDeMedicamentosParaRacao.IdPrescricao);
                }
            }
        }

        /// <summary>
        /// Whole quantity of feed in the batch, held as decimal to avoid rounding errors.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal QuantidadeDeRacaoDaBatelada
        {
            get
            {
                return this._QuantidadeDeRacaoDaBatelada;
            }
            set
            {
                if ((this._QuantidadeDeRacaoDaBatelada != value))
                {
                    this._QuantidadeDeRacaoDaBatelada = value;
                    NotifyPropertyChanging(BO.DosagemDeMedicamentosParaRacao.QuantidadeDeRacaoDaBatelada);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public System.Nullable<int> IdUsuario
        {
            get
            {
                return this._IdUsuario;
            }
            set
            {
                // For Nullable values, null equals null and null differs from any value, so
                // clearing the field raises the notification once.
                if ((this._IdUsuario != value))
                {
                    this._IdUsuario = value;
                    NotifyPropertyChanging(BO.DosagemDeMedicamentosParaRacao.IdUsuario);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public System.Nullable<System.DateTime> DataEHora
        {
            get
            {
                return this._DataEHora;
            }
            set
            {
                if ((this._DataEHora != value))
                {
                    this._DataEHora = value;
                    NotifyPropertyChanging(BO.DosagemDeMedicamentosParaRacao.DataEHora);
                }
            }
        }
    }

    /// <summary>
    /// Maps one phase of a crop. Sequencia orders the phases within the same IdCultura.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "FaseDeCultura")]
    public class FaseDeCulturaEntity : BasicEntity
    {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Id;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdCultura;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Sequencia;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Nome;

        /// <summary>
        /// The key is generated by the database, so it is unset until the row is inserted.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if ((this._Id != value))
                {
                    this._Id = value;
                    NotifyPropertyChanging(BO.FaseDeCultura.Id);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
                if ((global::System.Object.ReferenceEquals(this._TimeStamp, value) != true))
                {
                    this._TimeStamp = value;
                    NotifyPropertyChanging(BO.FaseDeCultura.TimeStamp);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdCultura
        {
            get
            {
                return this._IdCultura;
            }
            set
            {
                if ((this._IdCultura != value))
                {
                    this._IdCultura = value;
                    NotifyPropertyChanging(BO.FaseDeCultura.IdCultura);
                }
            }
        }

        /// <summary>
        /// The column is smallint but the property is int. Values outside -32768..32767 fit the
        /// property and fail only when written to the database.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(DbType = "smallint")]
        public int Sequencia
        {
            get
            {
                return this._Sequencia;
            }
            set
            {
                if ((this._Sequencia != value))
                {
                    this._Sequencia = value;
                    NotifyPropertyChanging(BO.FaseDeCultura.Sequencia);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public string Nome
        {
            get
            {
                return this._Nome;
            }
            set
            {
                if ((this._Nome != value))
                {
                    this._Nome = value;
                    NotifyPropertyChanging(BO.FaseDeCultura.Nome);
                }
            }
        }
    }

    /// <summary>
    /// Maps one medicine actually dosed into a batch. IdDosagem points to the
    /// DosagemDeMedicamentosParaRacao row it belongs to.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "MedicamentoDosadoParaRacao")]
    public class MedicamentoDosadoParaRacaoEntity : BasicEntity
    {

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Id;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdDosagem;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdMedicamento;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _DoseMgPorKgPV;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _InclusaoKgPorTon;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _InclusaoKgTotal;

        /// <summary>
        /// Kept separately from InclusaoKgTotal so the effectively included amount can differ from
        /// the computed total.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _InclusaoEfetivaKgTotal;

        /// <summary>
        /// Generated by the database; child records copy it through BOChanged once it is known.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if ((this._Id != value))
                {
                    this._Id = value;
                    NotifyPropertyChanging(BO.MedicamentoDosadoParaRacao.Id);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
                if ((global::System.Object.ReferenceEquals(this._TimeStamp, value) != true))
                {
                    this._TimeStamp = value;
                    NotifyPropertyChanging(BO.MedicamentoDosadoParaRacao.TimeStamp);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdDosagem
        {
            get
            {
                return this._IdDosagem;
            }
            set
            {
                if ((this._IdDosagem != value))
                {
                    this._IdDosagem = value;
                    NotifyPropertyChanging(BO.MedicamentoDosadoParaRacao.IdDosagem);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdMedicamento
        {
            get
            {
                return this._IdMedicamento;
            }
            set
            {
                if ((this._IdMedicamento != value))
                {
                    this._IdMedicamento = value;
                    NotifyPropertyChanging(BO.MedicamentoDosadoParaRacao.IdMedicamento);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal DoseMgPorKgPV
        {
            get
            {
                return this._DoseMgPorKgPV;
            }
            set
            {
                if ((this._DoseMgPorKgPV != value))
                {
                    this._DoseMgPorKgPV = value;
                    NotifyPropertyChanging(BO.MedicamentoDosadoParaRacao.DoseMgPorKgPV);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal InclusaoKgPorTon
        {
            get
            {
                return this._InclusaoKgPorTon;
            }
            set
            {
                if ((this._InclusaoKgPorTon != value))
                {
                    this._InclusaoKgPorTon = value;
                    NotifyPropertyChanging(BO.MedicamentoDosadoParaRacao.InclusaoKgPorTon);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal InclusaoKgTotal
        {
            get
            {
                return this._InclusaoKgTotal;
            }
            set
            {
                if ((this._InclusaoKgTotal != value))
                {
                    this._InclusaoKgTotal = value;
                    NotifyPropertyChanging(BO.MedicamentoDosadoParaRacao.InclusaoKgTotal);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal InclusaoEfetivaKgTotal
        {
            get
            {
                return this._InclusaoEfetivaKgTotal;
            }
            set
            {
                if ((this._InclusaoEfetivaKgTotal != value))
                {
                    this._InclusaoEfetivaKgTotal = value;
                    NotifyPropertyChanging(BO.MedicamentoDosadoParaRacao.InclusaoEfetivaKgTotal);
                }
            }
        }

        /// <summary>
        /// Event handler that keeps IdDosagem in step with its parent dosage, for example once the
        /// parent receives its database-generated Id after an insert.
        /// </summary>
        public void BOChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to IdDosagem on the sender is copied here; every other property change
            // on the sender is ignored.
            if (e.PropertyName != "IdDosagem") return;

            try
            {
                // The value is read by reflection, so any sender with a readable int property
                // named IdDosagem works. If that property is missing, returns null, or is not an
                // int, the exception is swallowed and IdDosagem keeps its old value.
                IdDosagem = (int)sender.GetType().GetProperty("IdDosagem").GetValue(sender, null);
            }
            catch
            {
                // ignored
            }
        }
    }

    /// <summary>
    /// Maps one medicine line of a prescription. Sequencia orders the lines within the same
    /// IdPrescricao.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "MedicamentoPrescritoParaRacao")]
    public class MedicamentoPrescritoParaRacaoEntity : BasicEntity
    {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Id;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdPrescricao;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Sequencia;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdMedicamento;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _DoseMgPorKgPV;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _InclusaoKgPorTon;

        /// <summary>
        /// Generated by the database on insert.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if ((this._Id != value))
                {
                    this._Id = value;
                    NotifyPropertyChanging(BO.MedicamentoPrescritoParaRacao.Id);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
                if ((global::System.Object.ReferenceEquals(this._TimeStamp, value) != true))
                {
                    this._TimeStamp = value;
                    NotifyPropertyChanging(BO.MedicamentoPrescritoParaRacao.TimeStamp);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdPrescricao
        {
            get
            {
                return this._IdPrescricao;
            }
            set
            {
                if ((this._IdPrescricao != value))
                {
                    this._IdPrescricao = value;
                    NotifyPropertyChanging(BO.MedicamentoPrescritoParaRacao.IdPrescricao);
                }
            }
        }

        /// <summary>
        /// Stored as smallint, so values must stay within -32768..32767 for the write to succeed.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(DbType = "smallint")]
        public int Sequencia
        {
            get
            {
                return this._Sequencia;
            }
            set
            {
                if ((this._Sequencia != value))
                {
                    this._Sequencia = value;
                    NotifyPropertyChanging(BO.MedicamentoPrescritoParaRacao.Sequencia);

                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdMedicamento
        {
            get
            {
                return this._IdMedicamento;
            }
            set
            {
                if ((this._IdMedicamento != value))
                {
                    this._IdMedicamento = value;
                    NotifyPropertyChanging(BO.MedicamentoPrescritoParaRacao.IdMedicamento);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal DoseMgPorKgPV
        {
            get
            {
                return this._DoseMgPorKgPV;
            }
            set
            {
                if ((this._DoseMgPorKgPV != value))
                {
                    this._DoseMgPorKgPV = value;
                    NotifyPropertyChanging(BO.MedicamentoPrescritoParaRacao.DoseMgPorKgPV);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal InclusaoKgPorTon
        {
            get
            {
                return this._InclusaoKgPorTon;
            }
            set
            {
                if ((this._InclusaoKgPorTon != value))
                {
                    this._InclusaoKgPorTon = value;
                    NotifyPropertyChanging(BO.MedicamentoPrescritoParaRacao.InclusaoKgPorTon);

                }
            }
        }

        /// <summary>
        /// Event handler that copies IdPrescricao from the parent prescription when it changes,
        /// such as after the parent's Id is generated.
        /// </summary>
        public void BOChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to IdPrescricao on the sender is copied here; notifications for any
            // other property return at once.
            if (e.PropertyName != "IdPrescricao") return;

            try
            {
                // The value is read by reflection, so the sender's type is not fixed. A missing
                // property, a null value or a non-int value throws, the catch swallows it, and
                // IdPrescricao keeps its previous value.
                IdPrescricao = (int)sender.GetType().GetProperty("IdPrescricao").GetValue(sender, null);
            }
            catch
            {
                // ignored
            }
        }
    }

    /// <summary>
    /// Maps a medicated-feed prescription. A vet issues it on DataDeEmissao for a feed and a farm,
    /// with a feed quantity and a validity period in days.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "PrescricaoDeMedicamentosParaRacao")]
    public class PrescricaoDeMedicamentosParaRacaoEntity : BasicEntity
    {

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Id;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdVeterinario;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.DateTime _DataDeEmissao;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdRacao;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdGranja;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _QuantidadeDeRacao;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _DiasDeValidade;

        /// <summary>
        /// Generated by the database; medicine lines pick it up through their BOChanged handler.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if ((this._Id != value))
                {
                    this._Id = value;
                    NotifyPropertyChanging(BO.PrescricaoDeMedicamentosParaRacao.Id);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
                if ((global::System.Object.ReferenceEquals(this._TimeStamp, value) != true))
                {
                    this._TimeStamp = value;
                    NotifyPropertyChanging(BO.PrescricaoDeMedicamentosParaRacao.TimeStamp);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdVeterinario
        {
            get
            {
                return this._IdVeterinario;
            }
            set
            {
                if ((this._IdVeterinario != value))
                {
                    this._IdVeterinario = value;
                    NotifyPropertyChanging(BO.PrescricaoDeMedicamentosParaRacao.IdVeterinario);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public System.DateTime DataDeEmissao
        {
            get
            {
                return this._DataDeEmissao;
            }
            set
            {
                if ((this._DataDeEmissao != value))
                {
                    this._DataDeEmissao = value;
                    NotifyPropertyChanging(BO.PrescricaoDeMedicamentosParaRacao.DataDeEmissao);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdRacao
        {
            get
            {
                return this._IdRacao;
            }
            set
            {
                if ((this._IdRacao != value))
                {
                    this._IdRacao = value;
                    NotifyPropertyChanging(BO.PrescricaoDeMedicamentosParaRacao.IdRacao);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdGranja
        {
            get
            {
                return this._IdGranja;
            }
            set
            {
                if ((this._IdGranja != value))
                {
                    this._IdGranja = value;
                    NotifyPropertyChanging(BO.PrescricaoDeMedicamentosParaRacao.IdGranja);

                }
            }
        }

        /// <summary>
        /// Whole quantity of feed covered by the prescription, held as decimal.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal QuantidadeDeRacao
        {
            get
            {
                return this._QuantidadeDeRacao;
            }
            set
            {
                if ((this._QuantidadeDeRacao != value))
                {
                    this._QuantidadeDeRacao = value;
                    NotifyPropertyChanging(BO.PrescricaoDeMedicamentosParaRacao.QuantidadeDeRacao);
                }
            }
        }

        /// <summary>
        /// Stored as smallint, so a validity above 32767 days cannot be written even though the
        /// property accepts it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(DbType = "smallint")]
        public int DiasDeValidade
        {
            get
            {
                return this._DiasDeValidade;
            }
            set
            {
                if ((this._DiasDeValidade != value))
                {
                    this._DiasDeValidade = value;
                    NotifyPropertyChanging(BO.PrescricaoDeMedicamentosParaRacao.DiasDeValidade);
                }
            }
        }
    }

    /// <summary>
    /// Maps a veterinary pathogen with its common name and scientific name, plus an active flag.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "PatogenoVeterinario")]
    public class PatogenoVeterinarioEntity : BasicEntity
    {

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Id;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _IsAtivo;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _NomeComum;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _NomeCientifico;

        /// <summary>
        /// Generated by the database on insert.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if ((this._Id != value))
                {
                    this._Id = value;
                    NotifyPropertyChanging(BO.PatogenoVeterinario.Id);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
                if ((global::System.Object.ReferenceEquals(this._TimeStamp, value) != true))
                {
                    this._TimeStamp = value;
                    NotifyPropertyChanging(BO.PatogenoVeterinario.TimeStamp);
                }
            }
        }

        /// <summary>
        /// The bool is stored in a smallint column, so the column must hold only values LINQ to SQL
        /// can convert to true or false.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(DbType = "smallint")]
        public bool IsAtivo
        {
            get
            {
                return this._IsAtivo;
            }
            set
            {
                if ((this._IsAtivo != value))
                {
                    this._IsAtivo = value;
                    NotifyPropertyChanging(BO.PatogenoVeterinario.IsAtivo);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public string NomeComum
        {
            get
            {
                return this._NomeComum;
            }
            set
            {
                if ((this._NomeComum != value))
                {
                    this._NomeComum = value;
                    NotifyPropertyChanging(BO.PatogenoVeterinario.NomeComum);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public string NomeCientifico
        {
            get
            {
                return this._NomeCientifico;
            }
            set
            {
                if ((this._NomeCientifico != value))
                {
                    this._NomeCientifico = value;
                    NotifyPropertyChanging(BO.PatogenoVeterinario.NomeCientifico);
                }
            }
        }
    }
}
