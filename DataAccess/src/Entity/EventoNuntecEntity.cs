/*
 * Maps the EventoNuntec table for LINQ to SQL: a generated key, a row version, a date and time,
 * and three text columns for origin, data and exceptions. Each setter skips assignments that leave
 * the value equal, stores the new value and then calls NotifyPropertyChanging with a member of
 * BO.EventoNuntec rather than a string literal.
 */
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
	[global::System.Data.Linq.Mapping.TableAttribute(Name="EventoNuntec")]
	public class EventoNuntecEntity : BasicEntity
	{
		/// <summary>
		/// The debugger hides the backing fields, so each value is shown once, through its
		/// property.
		/// </summary>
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
		/// The database generates this key on insert, and LINQ to SQL writes it back through the
		/// setter.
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
					// The notification is sent only after the field is assigned, so a handler that
					// reads the property already sees the new value.
					this._Id = value;
                    NotifyPropertyChanging(BO.EventoNuntec.Id);
				}
			}
		}
		
		/// <summary>
		/// As the version column, this value is matched on update and delete to catch rows changed
		/// by another writer.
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
				// ReferenceEquals makes any different array instance count as new, even one with
				// the same bytes.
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
				// DateTime inequality compares ticks only, so the same instant with another Kind
				// is not treated as a change.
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
				// String comparison is by content, so only different text, or a change between
				// null and text, raises the notification.
				if ((this._Excecoes != value))
				{
					this._Excecoes = value;
                    NotifyPropertyChanging(BO.EventoNuntec.Excecoes);
				}
			}
		}
	}
}
