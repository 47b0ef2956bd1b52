/*
 * Describes a tag with a name, a list of values and a list of screen and label associations, and
 * supports deep copying, validation and pushing the tag's id into its children. Copia and Clona
 * build fresh child lists of cloned items, so a copy shares no child objects with its source.
 * Valida collects every problem before throwing once. PropagaId only copies whatever Id holds at
 * call time, so it must run after Id gets its final value for the children to carry it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System;

namespace DataTransfer.DTO
{
	[DataContract(Name = "DC086", Namespace = "")]
	public class TagDTO : DTOBase
	{
		public TagDTO()
		{
		}
			
		/// <summary>
		/// Both source lists must be non-null, or the foreach throws a NullReferenceException.
		/// TimeStamp is an array, so the copy shares the same array rather than a duplicate.
		/// </summary>
		public static void Copia(TagDTO origem, TagDTO destino)
		{
			destino.Id			= origem.Id;
			destino.Nome		= origem.Nome;
			destino.TimeStamp	= origem.TimeStamp;
			destino.Valores		= new List<ValorDeTag>();
			foreach (ValorDeTag v in origem.Valores)
			{
				destino.Valores.Add(v.Clona());
			}
			destino.Associacoes = new List<Associacao>(); 
			foreach (Associacao a in origem.Associacoes)
			{
				destino.Associacoes.Add(a.Clona());
			}
		}
		public TagDTO Clona()
		{
			TagDTO dest = new TagDTO();
			Copia(this, dest);
			return dest;
		}
		/// <summary>
		/// Whitespace-only text counts as missing because of Trim. For example, an empty Nome plus
		/// one blank value yields one Exception whose message has two lines. Null Valores or
		/// Associacoes make Any throw before any message is built.
		/// </summary>
		public void Valida()
		{
			StringBuilder sb = new StringBuilder();
			if (Nome == null || Nome.Trim().Length == 0)
				sb.AppendLine("Nome não informado!");
			if (Valores.Any(v => v.Valor == null || v.Valor.Trim().Length == 0))
				sb.AppendLine("Valor(es) não informado(s)!");
			if (Associacoes.Any(v => v.Tela == null || v.Tela.Trim().Length == 0))
				sb.AppendLine("Tela(s) não informada(s)!");
			if (Associacoes.Any(v => v.Rotulo == null || v.Rotulo.Trim().Length == 0))
				sb.AppendLine("Rótulo(s) não informado(s)!");
			if (sb.Length > 0)
				throw new Exception(sb.ToString());
		}
		/// <summary>
		/// Overwrites IdTag on every value and association with this tag's Id.
		/// </summary>
		public void PropagaId()
		{
			foreach (ValorDeTag v in Valores)
			{
				v.IdTag = this.Id;
			}
			foreach (Associacao a in Associacoes)
			{
				a.IdTag = this.Id;
			}
		}

		[DataMember(Name = "A")]
		public int Id { get; set; }
		[DataMember(Name = "B")]
		public byte[] TimeStamp { get; set; }
		[DataMember(Name = "C")]
		public string Nome { get; set; }
		[DataMember(Name = "D")]
		public List<ValorDeTag> Valores { get; set; }
		[DataMember(Name = "E")]
		public List<Associacao> Associacoes { get; set; }


		[DataContract(Name = "DC087", Namespace = "")]
		public class ValorDeTag : DTOBase
		{
			[DataMember(Name = "A")]
			public int Id { get; set; }
			[DataMember(Name = "B")]
			public int IdTag { get; set; }
			[DataMember(Name = "C")]
			public string Valor { get; set; }
				
			public static void Copia(ValorDeTag origem, ValorDeTag destino)
			{
				destino.Id		= origem.Id;
				destino.IdTag	= origem.IdTag;
				destino.Valor	= origem.Valor;
			}
			/// <summary>
			/// Strings are immutable, so a field-by-field copy is enough for an independent clone.
			/// </summary>
			public ValorDeTag Clona()
			{
				ValorDeTag dest = new ValorDeTag();
				Copia(this, dest);
				return dest;
			}
		}
		[DataContract(Name = "DC088", Namespace = "")]
		public class Associacao : DTOBase
		{
			[DataMember(Name = "A")]
			public int Id { get; set; }
			[DataMember(Name = "B")]
			public int IdTag { get; set; }
			[DataMember(Name = "C")]
			public string Tela { get; set; }
			[DataMember(Name = "D")]
			public string Rotulo { get; set; }
			[DataMember(Name = "E")]
			public bool Obrigatorio { get; set; }
				
			public static void Copia(Associacao origem, Associacao destino)
			{
				destino.Id			= origem.Id;
				destino.IdTag		= origem.IdTag;
				destino.Tela		= origem.Tela;
				destino.Rotulo		= origem.Rotulo;
				destino.Obrigatorio = origem.Obrigatorio;
			}
			/// <summary>
			/// Same pattern as ValorDeTag: Copia fills a fresh instance, so the clone can change
			/// without touching the source.
			/// </summary>
			public Associacao Clona()
			{
				Associacao dest = new Associacao();
				Copia(this, dest);
				return dest;
			}
		}
	}
}
