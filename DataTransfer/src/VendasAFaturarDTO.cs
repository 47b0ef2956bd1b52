/*
 * Collects sale rows awaiting invoicing and moves the descriptive names on each row in and out of
 * per-entity lookup tables keyed by id. Normaliza reads the names already set on Itens and builds
 * the six dictionaries from the distinct id/name pairs. Denormaliza does the reverse and writes
 * each row's names back from those dictionaries. The name properties on Item are excluded from
 * data-contract serialization, so on an Item that has just been read they stay empty until
 * Denormaliza runs with filled dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	public class VendasAFaturarDTO : DTOBase
	{
		#region Propriedades

		/// <summary>
		/// Hidden from the debugger so that only the Itens property shows when inspecting the
		/// object.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		List<Item> itens;
		/// <summary>
		/// Equals on two lists compares references, so the notification fires only when a different
		/// list instance is assigned; adding or removing rows in the current list raises nothing.
		/// </summary>
		public List<Item> Itens { get { return itens; } set { if (Equals(itens, value)) return; itens = value; RaisePropertyChanged(nameof(Itens)); } }

		/// <summary>
		/// Filled by Normaliza and read by Denormaliza; each key is the id that the rows in Itens
		/// carry for that entity.
		/// </summary>
		public Dictionary<int, AnoAgricola> AnosAgricolas;
		public Dictionary<int, ItemDeEstoque> ItensDeEstoque;
		public Dictionary<int, Empresa> Empresas;
		public Dictionary<int, Cliente> Clientes;
		public Dictionary<int, Contrato> Contratos;
		public Dictionary<int, LocalDeOrigem> LocaisDeOrigem;

		#endregion Propriedades

		#region Métodos

		/// <summary>
		/// Needs Itens to be non-null with both ids and names set. Each helper groups on the pair
		/// (id, name), so an id that appears with two different names forms two groups and
		/// ToDictionary throws ArgumentException.
		/// </summary>
		public void Normaliza()
		{
			normalizaAnosAgricolas();
			normalizaItensDeEstoque();
			normalizaEmpresas();
			normalizaClientes();
			normalizaContratos();
			normalizaLocaisDeOrigem();
		}

		/// <summary>
		/// Needs Normaliza, or some other fill of the dictionaries, to have run first. Any required
		/// id with no entry throws KeyNotFoundException.
		/// </summary>
		public void Denormaliza()
		{
			foreach (var item in Itens)
			{
				item.NomeDoAnoAgricola = AnosAgricolas[item.IdAnoAgricola].Nome;
				// Optional links with no id get a null name and do not touch their dictionary,
				// matching the rows that the Normaliza helpers filter out.
				item.NomeDoItemDeEstoque = item.IdItemDeEstoque.HasValue ? ItensDeEstoque[item.IdItemDeEstoque.Value].Nome : null;
				item.NomeDaEmpresa = Empresas[item.IdEmpresa].Nome;
				item.NomeDoCliente = Clientes[item.IdCliente].Nome;
				item.NumeroDoContrato = item.IdContrato.HasValue ? Contratos[item.IdContrato.Value].Numero : null;
				item.NomeDoLocalDeOrigem = item.IdLocalOrigem.HasValue ? LocaisDeOrigem[item.IdLocalOrigem.Value].Nome : null;
			}
		}

		private void normalizaAnosAgricolas()
		{
			// For example, rows (3,"A"), (3,"A") and (5,"B") give two groups and so two entries,
			// 3→"A" and 5→"B". Duplicate rows collapse into one entry.
			var lista = Itens.GroupBy(item => new { item.IdAnoAgricola, item.NomeDoAnoAgricola }).Select(grupo => new AnoAgricola { Id = grupo.Key.IdAnoAgricola, Nome = grupo.Key.NomeDoAnoAgricola });
			AnosAgricolas = lista.ToDictionary(c => c.Id);
		}

		private void normalizaItensDeEstoque()
		{
			// The anonymous key member takes its name from the last part of
			// item.IdItemDeEstoque.Value, so it is read back as grupo.Key.Value. Rows without a
			// stock item are left out, so this dictionary can be smaller than Itens or empty.
			var lista = Itens.Where(item => item.IdItemDeEstoque.HasValue).GroupBy(item => new { item.IdItemDeEstoque.Value, item.NomeDoItemDeEstoque }).Select(grupo => new ItemDeEstoque { Id = grupo.Key.Value, Nome = grupo.Key.NomeDoItemDeEstoque });
			ItensDeEstoque = lista.ToDictionary(c => c.Id);
		}

		private void normalizaEmpresas()
		{
			var lista = Itens.GroupBy(item => new { item.IdEmpresa, item.NomeDaEmpresa }).Select(grupo => new Empresa { Id = grupo.Key.IdEmpresa, Nome = grupo.Key.NomeDaEmpresa });
			Empresas = lista.ToDictionary(c => c.Id);
		}

		private void normalizaClientes()
		{
			var lista = Itens.GroupBy(item => new { item.IdCliente, item.NomeDoCliente }).Select(grupo => new Cliente { Id = grupo.Key.IdCliente, Nome = grupo.Key.NomeDoCliente });
			Clientes = lista.ToDictionary(c => c.Id);
		}

		private void normalizaContratos()
		{
			var lista = Itens.Where(item => item.IdContrato.HasValue).GroupBy(item => new { item.IdContrato.Value, item.NumeroDoContrato }).Select(grupo => new Contrato { Id = grupo.Key.Value, Numero = grupo.Key.NumeroDoContrato });
			Contratos = lista.ToDictionary(c => c.Id);
		}

		private void normalizaLocaisDeOrigem()
		{
			var lista = Itens.Where(item => item.IdLocalOrigem.HasValue).GroupBy(item => new { item.IdLocalOrigem.Value, item.NomeDoLocalDeOrigem }).Select(grupo => new LocalDeOrigem { Id = grupo.Key.Value, Nome = grupo.Key.NomeDoLocalDeOrigem });
			LocaisDeOrigem = lista.ToDictionary(c => c.Id);
		}

		#endregion Métodos

		#region Subclasses

		/// <summary>
		/// Short member names keep the payload small. With EmitDefaultValue false, zeros, nulls and
		/// DateTime.MinValue are left out of the output and come back as defaults when read.
		/// </summary>
		[DataContract(Name = "DC230", Namespace = "")]
		public class Item
		{
			#region Propriedades serializáveis

			[DataMember(Name = "A", EmitDefaultValue = false)] public string TipoDeOrigem { get; set; }
			[DataMember(Name = "B", EmitDefaultValue = false)] public int IdOrigem { get; set; }
			[DataMember(Name = "C", EmitDefaultValue = false)] public int IdAnoAgricola { get; set; }
			[DataMember(Name = "D", EmitDefaultValue = false)] public int? IdItemDeEstoque { get; set; }
			[DataMember(Name = "E", EmitDefaultValue = false)] public int IdCliente { get; set; }
			[DataMember(Name = "F", EmitDefaultValue = false)] public int? IdContrato { get; set; }
			[DataMember(Name = "G", EmitDefaultValue = false)] public int IdEmpresa { get; set; }
			[DataMember(Name = "H", EmitDefaultValue = false)] public DateTime DataDaOperacao { get; set; }
			[DataMember(Name = "I", EmitDefaultValue = false)] public string TipoDeDocumento { get; set; }
			[DataMember(Name = "J", EmitDefaultValue = false)] public string NumeroDoDocumento { get; set; }
			[DataMember(Name = "K", EmitDefaultValue = false)] public int? IdLocalOrigem { get; set; }
			[DataMember(Name = "L", EmitDefaultValue = false)] public string UnidadeDeMedida { get; set; }
			[DataMember(Name = "M", EmitDefaultValue = false)] public decimal Quantidade { get; set; }
			[DataMember(Name = "N", EmitDefaultValue = false)] public decimal PrecoUnitario { get; set; }
			[DataMember(Name = "O", EmitDefaultValue = false)] public decimal ValorTotal { get; set; }

			#endregion Propriedades serializáveis

			#region Propriedades não serializáveis

			/// <summary>
			/// These names are not serialized. They are filled either by the code that builds the
			/// rows before Normaliza or by Denormaliza after deserialization.
			/// </summary>
			[IgnoreDataMember] public  string NomeDoAnoAgricola { get; set; }
			[IgnoreDataMember] public  string NomeDoItemDeEstoque { get; set; }
			[IgnoreDataMember] public  string NomeDaEmpresa { get; set; }
			[IgnoreDataMember] public  string NomeDoCliente { get; set; }
			[IgnoreDataMember] public  string NumeroDoContrato { get; set; }
			[IgnoreDataMember] public  string NomeDoLocalDeOrigem { get; set; }


			#endregion Propriedades não serializáveis
		}

		/// <summary>
		/// Each lookup type holds one id/name pair. Normaliza creates one instance for each
		/// distinct pair found in Itens.
		/// </summary>
		[DataContract(Name = "DC230a", Namespace = "")]
		public class AnoAgricola
		{
			#region Propriedades serializáveis

			[DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
			[DataMember(Name = "B", EmitDefaultValue = false)] public string Nome { get; set; }

			#endregion Propriedades serializáveis
		}

		[DataContract(Name = "DC230b", Namespace = "")]
		public class ItemDeEstoque
		{
			#region Propriedades serializáveis

			[DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
			[DataMember(Name = "B", EmitDefaultValue = false)] public string Nome { get; set; }

			#endregion Propriedades serializáveis
		}

		[DataContract(Name = "DC230c", Namespace = "")]
		public class Empresa
		{
			#region Propriedades serializáveis

			[DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
			[DataMember(Name = "B", EmitDefaultValue = false)] public string Nome { get; set; }

			#endregion Propriedades serializáveis
		}

		[DataContract(Name = "DC230d", Namespace = "")]
		public class Cliente
		{
			#region Propriedades serializáveis

			[DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
			[DataMember(Name = "B", EmitDefaultValue = false)] public string Nome { get; set; }

			#endregion Propriedades serializáveis
		}

		/// <summary>
		/// Contrato keeps the contract number in Numero instead of Nome. Denormaliza copies it into
		/// NumeroDoContrato.
		/// </summary>
		[DataContract(Name = "DC230e", Namespace = "")]
		public class Contrato
		{
			#region Propriedades serializáveis

			[DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
			[DataMember(Name = "B", EmitDefaultValue = false)] public string Numero { get; set; }

			#endregion Propriedades serializáveis
		}

		[DataContract(Name = "DC230f", Namespace = "")]
		public class LocalDeOrigem
		{
			#region Propriedades serializáveis

			[DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
			[DataMember(Name = "B", EmitDefaultValue = false)] public string Nome { get; set; }

			#endregion Propriedades serializáveis
		}

		#endregion Subclasses
	}
}
