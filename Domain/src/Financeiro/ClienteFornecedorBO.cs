/*
 * Models one party record with the IsCliente, IsFornecedor and IsFuncionario flags, together with
 * its identity documents, address, accounting-account ids, rebate, billing and Pix settings. Each
 * property setter returns early when the value is unchanged. Otherwise it stores the value and
 * notifies its own name and every computed property built from it. The municipality, business unit
 * and bank are loaded lazily from the repository by id and cached until that id changes. Nested
 * category links and bank accounts are stamped with the parent's Id and repository when added, and
 * they stay subscribed to its PropertyChanged so later changes reach them. With the full DTO,
 * DetectaAlteracoesSped must run before Atualiza, because it records the values Atualiza is about
 * to overwrite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.interfaces;
using Domain.ContabilidadeGerencial;
using System.ComponentModel;
using System.Diagnostics;
using DataTransfer.DTO;
using Infra.TypeExtension;

namespace Domain.Financeiro {
	/// <summary>
	/// Raw values sit in the private fields, and the public properties wrap them with guarded
	/// setters that call notifica. Computed properties such as CnpjCpf have no setter of their own.
	/// They are notified from the setters of the fields they read, so a binding on them refreshes
	/// when Juridica, Cnpj or Cpf changes.
	/// </summary>
	public class ClienteFornecedorBO : BasicBO {
		
		#region Propriedades
		/// <summary>
		/// idMunicipio is the stored key. municipio is only a cache: the Municipio getter fills it
		/// and the IdMunicipio setter clears it, so after a change of id the next read always
		/// reloads.
		/// </summary>
		private int idMunicipio;
		/// <summary>
		/// Nullable because having no business unit is a valid state; in that case UnidadeDeNegocio
		/// returns null without querying.
		/// </summary>
		private int? idUnidadeDeNegocio;
		private MunicipioBO municipio;
		private UnidadeDeNegocioBO unidadeDeNegocio;
		/// <summary>
		/// DebuggerBrowsableState.Never keeps these backing fields out of the debugger's variable
		/// windows, so inspecting an instance shows the public properties instead.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nome;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nomeFantasia;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool juridica;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string cnpj;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string cpf;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string rg;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string inscricaoEstadual;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string logradouro;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string numero;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string complemento;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string cep;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string email;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string emailNotificacaoPagamentos;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string telefone;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string fax;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string telefone1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string telefone2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool isCliente;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool isFornecedor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool isFuncionario;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool ativo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? idContaCliente;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? idContaFornecedor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? idContaFuncionario;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string bairro;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string inscricaoMunicipal;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string formaDeLancamentoDosRebates;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal percentagemDeRebateMateriais;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal percentagemDeRebateServicos;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? idModeloNFServicos;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal taxaDeAdministracao;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string formaDeCobranca;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? idContaDeReceita;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string emailNFe;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string codigoIsoDoPais;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool isProtestar;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int diasProtesto;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool isEnvioAutomaticoNFSe;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string inscricaoSuframa;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime? dataDaUltimaRevisao;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DadosPixBO dadosPix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mensagemDeAlteracaoDaDataDaUltimaRevisao;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mensagemDeAlteracaoDaChavePix;
		
		/// <summary>
		/// Hides the base property so that a new repository also reaches DadosPix, which is not
		/// subscribed to PropertyChanged the way categories and bank accounts are. Assigning the
		/// instance already held returns early and raises nothing.
		/// </summary>
		public IRepositorio Repositorio { 
			get {
				return base.Repositorio;
			}
			set {
				if (Object.Equals(Repositorio, value))	
					return;
				base.Repositorio = value;
				
				if (DadosPix != null) {
					DadosPix.Repositorio = value;
				}
				
				// Attached Categoria and ContaCorrente handlers switch on the name "Repositorio"
				// to copy the new repository from the sender.
				notifica(PropertyNames.Repositorio);
			}
		}
		public string Nome {
			get { return nome; }
			set {
				// Ordinal comparison: a change of letter case alone, such as "ana" to "Ana",
				// counts as a change and is notified. Two nulls compare equal, so setting an
				// already null name to null does nothing.
				if (String.Equals(nome, value, StringComparison.Ordinal)) 
					return;
				nome = value;
				notifica(PropertyNames.Nome);
			}
		}
		public string NomeFantasia {
			get { return nomeFantasia; }
			set {
				if (String.Equals(nomeFantasia, value, StringComparison.Ordinal)) 
					return;
				nomeFantasia = value;
				notifica(PropertyNames.NomeFantasia);
			}
		}
		/// <summary>
		/// Juridica chooses which of Cnpj and Cpf the computed identity properties read, so
		/// toggling it notifies all four dependents even though neither document string changed.
		/// </summary>
		public bool Juridica {
			get { return juridica; }
			set {
				if (juridica == value) 
					return;
				juridica = value;
				notifica(PropertyNames.CnpjCpf);
				notifica(PropertyNames.CpfCnpjFormatado);
				notifica(PropertyNames.IsPessoaJuridica);
				notifica(PropertyNames.IsPessoaFisica);
				notifica(PropertyNames.Juridica);
			}
		}	
		public string Cnpj {
			get { return cnpj; }
			set {
				if (String.Equals(cnpj, value, StringComparison.Ordinal)) 
					return;
				// Setting Cnpj never clears Cpf, or the other way round. Both are kept, and
				// Juridica decides which one is active.
				cnpj = value;
				notifica(PropertyNames.CnpjCpf);
				notifica(PropertyNames.CpfCnpjFormatado);
				notifica(PropertyNames.RaizDoCnpj);
				notifica(PropertyNames.Cnpj);
			}
		}
		public string Cpf {
			get { return cpf; }
			set {
				if (String.Equals(cpf, value, StringComparison.Ordinal)) 
					return;
				cpf = value;
				notifica(PropertyNames.CnpjCpf);
				notifica(PropertyNames.CpfCnpjFormatado);
				notifica(PropertyNames.Cpf);
			}
		}		
		/// <summary>
		/// Returns the document for the current kind, Cnpj when Juridica is true and otherwise Cpf,
		/// so any leftover value in the inactive field is ignored.
		/// </summary>
		public String CnpjCpf { 
			get { 
				return Juridica ? Cnpj : Cpf;
			} 
		}
		public String CpfCnpjFormatado { 
			get { 
				// The mask follows Juridica: fourteen placeholders for Cnpj and eleven for Cpf.
				// Formatted is called on the field itself, so a null document reaches the
				// extension as a null receiver.
				return Juridica ? Cnpj.Formatted("##.###.###/####-##") : Cpf.Formatted("###.###.###-##");
			} 
		}
		public string Rg {
			get { return rg; }
			set {
				if (String.Equals(rg, value, StringComparison.Ordinal)) 
					return;
				rg = value;
				notifica(PropertyNames.Rg);
			}
		}
		public string InscricaoEstadual {
			get { return inscricaoEstadual; }
			set {
				if (String.Equals(inscricaoEstadual, value, StringComparison.Ordinal)) 
					return;
				inscricaoEstadual = value;
				// InscricaoEstadualSemFormatacao is computed from this value, so it is notified
				// together with it.
				notifica(PropertyNames.InscricaoEstadualSemFormatacao);
				notifica(PropertyNames.InscricaoEstadual);
			}
		}
		public string Logradouro {
			get { return logradouro; }
			set {
				if (String.Equals(logradouro, value, StringComparison.Ordinal)) 
					return;
				logradouro = value;
				notifica(PropertyNames.Logradouro);
			}
		}
		public string Numero {
			get { return numero; }
			set {
				if (String.Equals(numero, value, StringComparison.Ordinal)) 
					return;
				numero = value;
				notifica(PropertyNames.Numero);
			}
		}
		public string Complemento {
			get { return complemento; }
			set {
				if (String.Equals(complemento, value, StringComparison.Ordinal)) 
					return;
				complemento = value;
				notifica(PropertyNames.Complemento);
			}
		}
		public int IdMunicipio { 
			get {
				return idMunicipio;
			} 
			set {
				if (idMunicipio == value) 
					return;
				
				// Cleared before the store: PropertyChanged.Fody raises the notices right after it.
				municipio = null;
				idMunicipio = value;
				// Municipio is notified as well, since its next read reloads for the new id.
				notifica(PropertyNames.Municipio);
				notifica(PropertyNames.IdMunicipio);
			}
		}
		public string Cep {
			get { return cep; }
			set {
				if (String.Equals(cep, value, StringComparison.Ordinal)) 
					return;
				cep = value;
				notifica(PropertyNames.Cep);
			}
		}
		public string Email {
			get { return email; }
			set {
				if (String.Equals(email, value, StringComparison.Ordinal)) 
					return;
				email = value;
				notifica(PropertyNames.Email);
			}
		}
		public string EmailNotificacaoPagamentos {
			get { return emailNotificacaoPagamentos; }
			set {
				if (String.Equals(emailNotificacaoPagamentos, value, StringComparison.Ordinal)) 
					return;
				emailNotificacaoPagamentos = value;
				notifica(PropertyNames.EmailNotificacaoPagamentos);
			}
		}
		public string Telefone {
			get { return telefone; }
			set {
				if (String.Equals(telefone, value, StringComparison.Ordinal)) 
					return;
				telefone = value;
				notifica(PropertyNames.Telefone);
			}
		}
		public string Fax {
			get { return fax; }
			set {
				if (String.Equals(fax, value, StringComparison.Ordinal)) 
					return;
				fax = value;
				notifica(PropertyNames.Fax);
			}
		}
		public string Telefone1 {
			get { return telefone1; }
			set {
				if (String.Equals(telefone1, value, StringComparison.Ordinal)) 
					return;
				telefone1 = value;
				notifica(PropertyNames.Telefone1);
			}
		}
		public string Telefone2 {
			get { return telefone2; }
			set {
				if (String.Equals(telefone2, value, StringComparison.Ordinal)) 
					return;
				telefone2 = value;
				notifica(PropertyNames.Telefone2);
			}
		}
		public bool IsCliente {
			get { return isCliente; }
			set {
				if (isCliente == value) 
					return;
				isCliente = value;
				notifica(PropertyNames.IsCliente);
			}
		}
		public bool IsFornecedor {
			get { return isFornecedor; }
			set {
				if (isFornecedor == value) 
					return;
				isFornecedor = value;
				notifica(PropertyNames.IsFornecedor);
			}
		}
		public bool IsFuncionario {
			get { return isFuncionario; }
			set {
				if (isFuncionario == value) 
					return;
				isFuncionario = value;
				notifica(PropertyNames.IsFuncionario);
			}
		}
		public bool Ativo {
			get { return ativo; }
			set {
				if (ativo == value) 
					return;
				ativo = value;
				notifica(PropertyNames.Ativo);
			}
		}
		public int? IdContaCliente {
			get { return idContaCliente; }
			set {
				// Object.Equals on int? compares the boxed values: two nulls are equal, while
				// going from null to 0 is a change and is notified.
				if (Object.Equals(idContaCliente, value)) 
					return;
				idContaCliente = value;
				notifica(PropertyNames.IdContaCliente);
			}
		}
		public int? IdContaFornecedor {
			get { return idContaFornecedor; }
			set {
				if (Object.Equals(idContaFornecedor, value)) 
					return;
				idContaFornecedor = value;
				notifica(PropertyNames.IdContaFornecedor);
			}
		}
		public int? IdContaFuncionario {
			get { return idContaFuncionario; }
			set {
				if (Object.Equals(idContaFuncionario, value)) 
					return;
				idContaFuncionario = value;
				notifica(PropertyNames.IdContaFuncionario);
			}
		}
		public string Bairro {
			get { return bairro; }
			set {
				if (String.Equals(bairro, value, StringComparison.Ordinal)) 
					return;
				bairro = value;
				notifica(PropertyNames.Bairro);
			}
		}
		public string InscricaoMunicipal {
			get { return inscricaoMunicipal; }
			set {
				if (String.Equals(inscricaoMunicipal, value, StringComparison.Ordinal)) 
					return;
				inscricaoMunicipal = value;
				notifica(PropertyNames.InscricaoMunicipal);
			}
		}
		public string FormaDeLancamentoDosRebates {
			get { return formaDeLancamentoDosRebates; }
			set {
				if (String.Equals(formaDeLancamentoDosRebates, value, StringComparison.Ordinal)) 
					return;
				formaDeLancamentoDosRebates = value;
				notifica(PropertyNames.FormaDeLancamentoDosRebates);
			}
		}
		public decimal PercentagemDeRebateMateriais {
			get { return percentagemDeRebateMateriais; }
			set {
				// decimal.Equals compares numeric value, so going from 1.0m to 1.00m raises no
				// notification even though the scale differs.
				if (decimal.Equals(percentagemDeRebateMateriais, value)) 
					return;
				percentagemDeRebateMateriais = value;
				notifica(PropertyNames.PercentagemDeRebateMateriais);
			}
		}
		public decimal PercentagemDeRebateServicos {
			get { return percentagemDeRebateServicos; }
			set {
				if (decimal.Equals(percentagemDeRebateServicos, value)) 
					return;
				percentagemDeRebateServicos = value;
				notifica(PropertyNames.PercentagemDeRebateServicos);
			}
		}
		public int? IdModeloNFServicos {
			get { return idModeloNFServicos; }
			set {
				if (Object.Equals(idModeloNFServicos, value)) 
					return;
				idModeloNFServicos = value;
				notifica(PropertyNames.IdModeloNFServicos);
			}
		}
		public decimal TaxaDeAdministracao {
			get { return taxaDeAdministracao; }
			set {
				if (decimal.Equals(taxaDeAdministracao, value)) 
					return;
				taxaDeAdministracao = value;
				notifica(PropertyNames.TaxaDeAdministracao);
			}
		}
		public string FormaDeCobranca {
			get { return formaDeCobranca; }
			set {
				if (String.Equals(formaDeCobranca, value, StringComparison.Ordinal)) 
					return;
				formaDeCobranca = value;
				notifica(PropertyNames.FormaDeCobranca);
			}
		}
		public int? IdContaDeReceita {
			get { return idContaDeReceita; }
			set {
				if (Object.Equals(idContaDeReceita, value)) 
					return;
				idContaDeReceita = value;
				notifica(PropertyNames.IdContaDeReceita);
			}
		}
		public int? IdUnidadeDeNegocio { 
			get {
				return idUnidadeDeNegocio;
			} 
			set {
				if (Object.Equals(idUnidadeDeNegocio, value)) 
					return;
				
				// Drops the cached unit so that the next UnidadeDeNegocio read loads the one for
				// the new id, or returns null if the id was cleared.
				unidadeDeNegocio = null;
				idUnidadeDeNegocio = value;
				notifica(PropertyNames.UnidadeDeNegocio);
				notifica(PropertyNames.IdUnidadeDeNegocio);
			}
		}
		public string EmailNFe {
			get { return emailNFe; }
			set {
				if (String.Equals(emailNFe, value, StringComparison.Ordinal)) 
					return;
				emailNFe = value;
				notifica(PropertyNames.EmailNFe);
			}
		}
		public string CodigoIsoDoPais {
			get { return codigoIsoDoPais; }
			set {
				if (String.Equals(codigoIsoDoPais, value, StringComparison.Ordinal)) 
					return;
				codigoIsoDoPais = value;
				notifica(PropertyNames.CodigoIsoDoPais);
			}
		}
		public bool IsProtestar {
			get { return isProtestar; }
			set {
				if (isProtestar == value) 
					return;
				isProtestar = value;
				notifica(PropertyNames.IsProtestar);
			}
		}
		/// <summary>
		/// No range check is applied; any int, including a negative one, is stored and notified.
		/// </summary>
		public int DiasProtesto {
			get { return diasProtesto; }
			set {
				if (diasProtesto == value) 
					return;
				diasProtesto = value;
				notifica(PropertyNames.DiasProtesto);
			}
		}
		public bool IsEnvioAutomaticoNFSe {
			get { return isEnvioAutomaticoNFSe; }
			set {
				if (isEnvioAutomaticoNFSe == value) 
					return;
				isEnvioAutomaticoNFSe = value;
				notifica(PropertyNames.IsEnvioAutomaticoNFSe);
			}
		}
		public string InscricaoSuframa {
			get { return inscricaoSuframa; }
			set {
				if (String.Equals(inscricaoSuframa, value, StringComparison.Ordinal)) 
					return;
				inscricaoSuframa = value;
				notifica(PropertyNames.InscricaoSuframa);
			}
		}
		public DateTime? DataDaUltimaRevisao {
			get { return dataDaUltimaRevisao; }
			set {
				if (Object.Equals(dataDaUltimaRevisao, value)) 
					return;
				dataDaUltimaRevisao = value;
				notifica(PropertyNames.DataDaUltimaRevisao);
			}
		}
		/// <summary>
		/// Stored as given. Only the Repositorio setter pushes a repository into this object;
		/// assigning DadosPix itself does not set one.
		/// </summary>
		public DadosPixBO DadosPix {
			get { return dadosPix; }
			set {
				if (Object.Equals(dadosPix, value)) 
					return;
				dadosPix = value;
				notifica(PropertyNames.DadosPix);
			}
		}
		public string MensagemDeAlteracaoDaDataDaUltimaRevisao {
			get { return mensagemDeAlteracaoDaDataDaUltimaRevisao; }
			// Private setters: only the two gera methods called from Atualiza assign these
			// messages, and each change also notifies the combined MensagensDeAlteracao. This
			// class never resets them to null, so a message stays until a later differing update
			// replaces it.
			private set {
				if (String.Equals(mensagemDeAlteracaoDaDataDaUltimaRevisao, value, StringComparison.Ordinal)) 
					return;
				mensagemDeAlteracaoDaDataDaUltimaRevisao = value;
				notifica(PropertyNames.MensagensDeAlteracao);
				notifica(PropertyNames.MensagemDeAlteracaoDaDataDaUltimaRevisao);
			}
		}
		public string MensagemDeAlteracaoDaChavePix {
			get { return mensagemDeAlteracaoDaChavePix; }
			private set {
				if (String.Equals(mensagemDeAlteracaoDaChavePix, value, StringComparison.Ordinal)) 
					return;
				mensagemDeAlteracaoDaChavePix = value;
				notifica(PropertyNames.MensagensDeAlteracao);
				notifica(PropertyNames.MensagemDeAlteracaoDaChavePix);
			}
		}

		/// <summary>
		/// Returns null for an empty Cnpj or for a string of fourteen zeros, and otherwise
		/// Cnpj.Left(8). It does not check Juridica, so a record with Juridica false and a leftover
		/// Cnpj still yields a root.
		/// </summary>
		public string RaizDoCnpj =>
			string.IsNullOrEmpty(Cnpj) || Cnpj == "00000000000000"
				? null
				: Cnpj.Left(8);
		/// <summary>
		/// Computed on every read from InscricaoEstadual through an extension call; the
		/// InscricaoEstadual setter is what notifies it.
		/// </summary>
		public string InscricaoEstadualSemFormatacao => InscricaoEstadual.RemoveNonNumericChars();
		/// <summary>
		/// Both are plain views of Juridica, so exactly one of them is true at any time. The
		/// Juridica setter notifies both.
		/// </summary>
		public bool IsPessoaJuridica => Juridica;
		public bool IsPessoaFisica => !Juridica;

		/// <summary>
		/// The list reference is get-only, but its items should change only through the Adiciona
		/// and Remove methods. Those methods set or undo the parent Id, the repository and the
		/// PropertyChanged subscription together.
		/// </summary>
		public List<ContaCorrente> ContasCorrentes {get;} = new List<ContaCorrente>();
		
		public List<Categoria> Categorias {get;} =  new List<Categoria>();
		
		/// <summary>
		/// Passes the non-null messages, revision date first, to ToSeparatedString with a newline
		/// separator. When neither message is set it returns null rather than an empty string.
		/// </summary>
		public string MensagensDeAlteracao
		{
			get
			{
				var lista = new List<string>();
				if (MensagemDeAlteracaoDaDataDaUltimaRevisao != null)
					lista.Add(MensagemDeAlteracaoDaDataDaUltimaRevisao);
				if (MensagemDeAlteracaoDaChavePix != null)
					lista.Add(MensagemDeAlteracaoDaChavePix);
				
				return lista.Any()
					? lista.ToSeparatedString("\n")
					: null;
			}
		}
		
	
		/// <summary>
		/// On the first read this queries the repository by idMunicipio and caches the result. A
		/// municipality that is not found throws instead of returning null, so reading this with an
		/// unknown id fails. The loaded object keeps its own repository if it has one and otherwise
		/// takes this object's.
		/// </summary>
		public MunicipioBO Municipio {
			get {
				if (municipio != null)
					return municipio;
				municipio = repositorio.Municipios.ConsultaMunicipio(idMunicipio);
				if (municipio == null)
					throw new Exception(string.Format("Município {0} não encontrado!", idMunicipio));
				municipio.Repositorio = municipio.Repositorio ?? repositorio;
				return municipio;
			}
		}

		/// <summary>
		/// Caches the same way as Municipio, except that a null id returns null without any query.
		/// A non-null id with no matching unit throws.
		/// </summary>
		public UnidadeDeNegocioBO UnidadeDeNegocio {
			get {
				if (unidadeDeNegocio != null)
					return unidadeDeNegocio;
				if (!idUnidadeDeNegocio.HasValue)
					return null;
				unidadeDeNegocio = repositorio.UnidadesDeNegocio.ConsultaUnidade(idUnidadeDeNegocio.Value);
				if (unidadeDeNegocio == null)
					throw new Exception("Unidade de negócio não encontrada!");
				unidadeDeNegocio.Repositorio = unidadeDeNegocio.Repositorio ?? repositorio;
				return unidadeDeNegocio;
			}
		} 
		#endregion Propriedades
		
		#region Contas Corrente
		#region Adição
		/// <summary>
		/// Copies this object's current Id and repository into the account, then subscribes its
		/// handler so that later changes of Id or Repositorio reach it. Adding the same account
		/// twice subscribes it twice and lists it twice.
		/// </summary>
		public void AdicionaContaCorrente (ContaCorrente contaCorrente) {
			contaCorrente.IdClienteFornecedor = Id;
			contaCorrente.Repositorio = repositorio;
			PropertyChanged += contaCorrente.ClienteFornecedorChanged;
			ContasCorrentes.Add(contaCorrente);
		}
		public void AdicionaContasCorrentes (IEnumerable<ContaCorrente> contasCorrentes) {
			foreach (var contaCorrente in contasCorrentes) {
				AdicionaContaCorrente(contaCorrente);
			}
		}
		#endregion Adição
		#region Remoção
		/// <summary>
		/// Unsubscribes before removing. List.Remove drops only the first occurrence and does
		/// nothing if the account is absent, and removing a handler that is not attached is
		/// likewise a no-op.
		/// </summary>
		public void RemoveContaCorrente (ContaCorrente contaCorrente) {
			PropertyChanged -= contaCorrente.ClienteFornecedorChanged;
			ContasCorrentes.Remove(contaCorrente);
		}
		/// <summary>
		/// A caller passing ContasCorrentes itself must pass a copy, as Atualiza does with ToList,
		/// because removing from a List while it is being enumerated throws
		/// InvalidOperationException.
		/// </summary>
		public void RemoveContasCorrentes (IEnumerable<ContaCorrente> contasCorrentes) {
			foreach (var contaCorrente in contasCorrentes) {
				RemoveContaCorrente(contaCorrente);
			}
		}
		#endregion Remoção
		#endregion Contas Corrente
		
		#region Categorias
		#region Adição
		/// <summary>
		/// Same wiring as AdicionaContaCorrente: the parent Id and repository are copied now and
		/// kept current through the PropertyChanged subscription.
		/// </summary>
		public void AdicionaCategoria (Categoria categoria) {
			categoria.IdClienteFornecedor = Id;
			categoria.Repositorio = repositorio;
			PropertyChanged += categoria.ClienteFornecedorChanged;
			Categorias.Add(categoria);
		}
		public void AdicionaCategorias (IEnumerable<Categoria> categorias) {
			foreach (var categoria in categorias) {
				AdicionaCategoria(categoria);
			}
		}
		#endregion Adição
		#region Remoção
		/// <summary>
		/// Reverses AdicionaCategoria by detaching the handler and removing the first matching
		/// item.
		/// </summary>
		public void RemoveCategoria (Categoria categoria) {
			PropertyChanged -= categoria.ClienteFornecedorChanged;
			Categorias.Remove(categoria);
		}
		public void RemoveCategorias (IEnumerable<Categoria> categorias) {
			foreach (var categoria in categorias) {
				RemoveCategoria(categoria);
			}
		}
		#endregion Remoção
		#endregion Categorias
		
		#region Atualização
		/// <summary>
		/// Compares the incoming DTO with the current values. For each field that differs, it
		/// records the current, outgoing value under a fixed field number, and it changes nothing
		/// on this object. Run it before Atualiza, because afterwards both sides match and nothing
		/// would be found. The string comparisons are ordinal, so a change of letter case counts.
		/// </summary>
		public List<AlteracaoParticipanteSpedBO> DetectaAlteracoesSped (ClienteFornecedorDTO cliforDTO) {
			var alteracoes = new List<AlteracaoParticipanteSpedBO>();
			if (cliforDTO.Nome != Nome)
				alteracoes.Add(criaAlteracaoSped("03", Nome));
			if (cliforDTO.Cnpj != Cnpj)
				alteracoes.Add(criaAlteracaoSped("05", Cnpj));
			if (cliforDTO.Cpf != Cpf)
				alteracoes.Add(criaAlteracaoSped("06", Cpf));
			// The municipality is compared by id but recorded by the CodigoIBGE of the current
			// one. Reading it triggers the lazy Municipio load, which throws if the current id has
			// no municipality.
			if (cliforDTO.IdMunicipio != idMunicipio)
				alteracoes.Add(criaAlteracaoSped("08", Municipio.CodigoIBGE));
			if (cliforDTO.Logradouro != Logradouro)
				alteracoes.Add(criaAlteracaoSped("10", Logradouro));
			if (cliforDTO.Numero != Numero)
				alteracoes.Add(criaAlteracaoSped("11", Numero));
			if (cliforDTO.Complemento != Complemento)
				alteracoes.Add(criaAlteracaoSped("12", Complemento));
			if (cliforDTO.Bairro != Bairro)
				alteracoes.Add(criaAlteracaoSped("13", Bairro));
			return alteracoes;
		}
		
		/// <summary>
		/// Order matters here. The CNPJ check runs first, so a duplicate throws before anything is
		/// modified. The two change messages are built next, while the old revision date and Pix
		/// key are still in place. Then every scalar property is copied, and finally the category
		/// and bank-account lists are rebuilt.
		/// </summary>
		public void Atualiza (ClienteFornecedorDTO cliforDTO) {
			// Only juridical DTOs are checked, and the check uses the DTO's Id, so the record
			// being edited may keep its own CNPJ.
			if (cliforDTO.Juridica)
				validaCnpj(cliforDTO.Cnpj, cliforDTO.Id);
			
			if (DataDaUltimaRevisao != cliforDTO.DataDaUltimaRevisao)
				geraMensagemDeAlteracaoDaDataDaUltimaRevisao(DataDaUltimaRevisao, cliforDTO.DataDaUltimaRevisao);
			// Both sides are null-conditional, so a missing DadosPix and a DadosPix whose Chave is
			// null compare equal and produce no message.
			if (DadosPix?.Chave != cliforDTO.DadosPix?.Chave)
				geraMensagemDeAlteracaoDaChavePix(DadosPix?.Chave, cliforDTO.DadosPix?.Chave);
			
			Ativo = cliforDTO.Ativo;
			Bairro = cliforDTO.Bairro;
			Cep = cliforDTO.Cep;
			Cnpj = cliforDTO.Cnpj;
			Complemento = cliforDTO.Complemento;
			Cpf = cliforDTO.Cpf;
			DataDaUltimaRevisao = cliforDTO.DataDaUltimaRevisao;
			DiasProtesto = cliforDTO.DiasProtesto;
			Email = cliforDTO.Email;
			EmailNFe = cliforDTO.EmailNFe;
			EmailNotificacaoPagamentos = cliforDTO.EmailNotificacaoPagamentos;
			Fax = cliforDTO.Fax;
			FormaDeCobranca = cliforDTO.FormaDeCobranca;
			FormaDeLancamentoDosRebates = cliforDTO.FormaDeLancamentoDosRebates;
			IdContaCliente = cliforDTO.IdContaCliente;
			IdContaDeReceita = cliforDTO.IdContaDeReceita;
			IdContaFornecedor = cliforDTO.IdContaFornecedor;
			IdContaFuncionario = cliforDTO.IdContaFuncionario;
			IdModeloNFServicos = cliforDTO.IdModeloNFServicos;
			IdMunicipio = cliforDTO.IdMunicipio;
			IdUnidadeDeNegocio = cliforDTO.IdUnidadeDeNegocio;
			InscricaoEstadual = cliforDTO.InscricaoEstadual;
			InscricaoMunicipal = cliforDTO.InscricaoMunicipal;
			InscricaoSuframa = cliforDTO.InscricaoSuframa;
			IsCliente = cliforDTO.IsCliente;
			IsEnvioAutomaticoNFSe = cliforDTO.IsEnvioAutomaticoNFSe;
			IsFornecedor = cliforDTO.IsFornecedor;
			IsFuncionario = cliforDTO.IsFuncionario;
			IsProtestar = cliforDTO.IsProtestar;
			Juridica = cliforDTO.Juridica;
			Logradouro = cliforDTO.Logradouro;
			Nome = cliforDTO.Nome;
			NomeFantasia = cliforDTO.NomeFantasia;
			Numero = cliforDTO.Numero;
			// Requires cliforDTO.Pais to be non-null. Otherwise a NullReferenceException is thrown
			// after the properties above have already been changed.
			CodigoIsoDoPais = cliforDTO.Pais.CodigoIso;
			PercentagemDeRebateMateriais = cliforDTO.PercentagemDeRebateMateriais;
			PercentagemDeRebateServicos = cliforDTO.PercentagemDeRebateServicos;
			Rg = cliforDTO.Rg;
			TaxaDeAdministracao = cliforDTO.TaxaDeAdministracao;
			Telefone = cliforDTO.Telefone;
			Telefone1 = cliforDTO.Telefone1;
			Telefone2 = cliforDTO.Telefone2;
			TimeStamp = cliforDTO.TimeStamp;
			// Each call either builds a fresh DadosPixBO from the DTO's key, bank id and key type,
			// or clears DadosPix when the DTO has none.
			DadosPix = cliforDTO.DadosPix == null
				? null
				: new DadosPixBO {
					Chave = cliforDTO.DadosPix.Chave,
					IdBanco = cliforDTO.DadosPix.IdBanco,
					TipoDeChave = cliforDTO.DadosPix.TipoDeChave
				};
			
			// Snapshots the current categories by Id before clearing, so matching ones can be
			// reused. ToDictionary throws ArgumentException if two current categories share an Id.
			var categoriasAtuais = Categorias.ToDictionary(c => c.Id);
			RemoveCategorias(Categorias.ToList());
			foreach (var idCategoria in cliforDTO.IdsCategorias) {
				// A current item whose Id equals the incoming value is reused; otherwise a new
				// Categoria is created. IdCategoria is set after AdicionaCategoria, which only
				// sets the parent Id and repository. Current items with no match are left
				// detached.
				var categoria = categoriasAtuais.ContainsKey(idCategoria) ? categoriasAtuais[idCategoria] : new Categoria();
				AdicionaCategoria(categoria);
				categoria.IdCategoria = idCategoria;
			}
			
			// Same rebuild for bank accounts, matched on each DTO account's Id. Accounts absent
			// from the DTO stay removed and unsubscribed. Every kept or new account then receives
			// all fields from its DTO entry, including TimeStamp.
			var contasAtuais = ContasCorrentes.ToDictionary(c => c.Id);
			RemoveContasCorrentes(ContasCorrentes.ToList());
			foreach (var contaDTO in cliforDTO.ContasCorrentes) {
				var conta = contasAtuais.ContainsKey(contaDTO.Id) ? contasAtuais[contaDTO.Id] : new ContaCorrente();
				AdicionaContaCorrente(conta);
				conta.CodigoAgencia = contaDTO.CodigoDaAgencia;
				conta.IdBanco = contaDTO.IdBanco;
				conta.NomeDoFavorecido = contaDTO.NomeDoFavorecido;
				conta.Numero = contaDTO.NumeroDaConta;
				conta.Operacao = contaDTO.Operacao;
				conta.TimeStamp = contaDTO.TimeStamp;
				conta.TipoDeConta = contaDTO.TipoDeConta;
				conta.Variacao = contaDTO.Variacao;
			}
		}
		
		/// <summary>
		/// Both repository lookups run before any assignment, so an unknown IBGE code throws with
		/// the record untouched. Only the fields listed below are written and the rest keep their
		/// values; Ativo and IsCliente are forced to true.
		/// </summary>
		public void Atualiza (CTeDTO.RemetenteDTO remetente) {
			var contaClientes = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_CLIENTES");
			var municipioDoRemetente = repositorio.Municipios.ConsultaMunicipioPeloCodigoIbge(remetente.Endereco.Municipio.CodigoIbge);
			if (municipioDoRemetente == null)
				throw new Exception("Município do remetente com código IBGE " + remetente.Endereco.Municipio.CodigoIbge + " não encontrado!");
			
			Ativo = true;
			Bairro = remetente.Endereco.Bairro;
			Cep = remetente.Endereco.Cep;
			Cnpj = remetente.Cnpj;
			Complemento = remetente.Endereco.Complemento;
			Cpf = remetente.Cpf;
			Email = remetente.Email;
			// Keeps any client account already set. Only when none is set is the parametrized
			// account's Id used, and if that lookup returned null the field stays null.
			IdContaCliente = IdContaCliente ?? contaClientes?.Id;
			IdMunicipio = municipioDoRemetente.Id;
			InscricaoEstadual = remetente.InscricaoEstadual;
			IsCliente = true;
			// Juridica follows whether a Cnpj was supplied: a null, empty or whitespace Cnpj sets
			// it to false, so the Cpf becomes the active document.
			Juridica = !string.IsNullOrWhiteSpace(remetente.Cnpj);
			Logradouro = remetente.Endereco.Logradouro;
			Nome = remetente.Nome;
			NomeFantasia = remetente.NomeFantasia;
			Numero = remetente.Endereco.Numero;
			// Requires the whole chain Endereco.Municipio.UnidadeDaFederacao.Pais to be present. A
			// null link throws after the other fields have already been assigned.
			CodigoIsoDoPais = remetente.Endereco.Municipio.UnidadeDaFederacao.Pais.CodigoIso;
			Telefone = remetente.Telefone;
		}
		
		/// <summary>
		/// Same steps as the RemetenteDTO overload, except that NomeFantasia is not written, so any
		/// existing value is kept.
		/// </summary>
		public void Atualiza (CTeDTO.DestinatarioDTO destinatario) {
			var contaClientes = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_CLIENTES");
			var municipioDoDestinatario = repositorio.Municipios.ConsultaMunicipioPeloCodigoIbge(destinatario.Endereco.Municipio.CodigoIbge);
			if (municipioDoDestinatario == null)
				throw new Exception("Município do destinatário com código IBGE " + destinatario.Endereco.Municipio.CodigoIbge + " não encontrado!");
			
			Ativo = true;
			Bairro = destinatario.Endereco.Bairro;
			Cep = destinatario.Endereco.Cep;
			Cnpj = destinatario.Cnpj;
			Complemento = destinatario.Endereco.Complemento;
			Cpf = destinatario.Cpf;
			Email = destinatario.Email;
			IdContaCliente = IdContaCliente ?? contaClientes?.Id;
			IdMunicipio = municipioDoDestinatario.Id;
			InscricaoEstadual = destinatario.InscricaoEstadual;
			IsCliente = true;
			Juridica = !string.IsNullOrWhiteSpace(destinatario.Cnpj);
			Logradouro = destinatario.Endereco.Logradouro;
			Nome = destinatario.Nome;
			Numero = destinatario.Endereco.Numero;
			CodigoIsoDoPais = destinatario.Endereco.Municipio.UnidadeDaFederacao.Pais.CodigoIso;
			Telefone = destinatario.Telefone;
		}
		
		/// <summary>
		/// Passes when the value is fourteen zeros, when no record has this CNPJ, or when the
		/// record found has the given id. For example, editing id 7 passes if the CNPJ belongs to
		/// id 7, and throws if id 9 holds it.
		/// </summary>
		private void validaCnpj (string cnpj, int id) {
			if (cnpj == "00000000000000")
				return;
			var existente = repositorio.ClientesFornecedores.ConsultaPeloCnpj(cnpj);
			if (existente == null || existente.Id == id)
				return;
			throw new Exception("Cnpj já cadastrado!");
		}
		
		/// <summary>
		/// Formats each side with the pattern dd/MM/yy, where "/" becomes the current culture's
		/// date separator, or writes "nenhuma" when the date is absent. Clearing a date therefore
		/// reads as a change to "nenhuma".
		/// </summary>
		private void geraMensagemDeAlteracaoDaDataDaUltimaRevisao (DateTime? dataDeRevisaoOriginal, DateTime? novaDataDeRevisao) {
			var original = !dataDeRevisaoOriginal.HasValue ? "nenhuma" : dataDeRevisaoOriginal.Value.ToString("dd/MM/yy");
			var nova = !novaDataDeRevisao.HasValue ? "nenhuma" : novaDataDeRevisao.Value.ToString("dd/MM/yy");
			MensagemDeAlteracaoDaDataDaUltimaRevisao = "Data da última revisão alterada de " + original + " para " + nova;
		}
		
		/// <summary>
		/// Null, empty or whitespace keys print as "nenhuma". For example, null to "abc" yields
		/// "Chave pix alterada de nenhuma para abc".
		/// </summary>
		private void geraMensagemDeAlteracaoDaChavePix (string chavePixOriginal, string novaChavePix) {
			var original = string.IsNullOrWhiteSpace(chavePixOriginal) ? "nenhuma" : chavePixOriginal;
			var nova = string.IsNullOrWhiteSpace(novaChavePix) ? "nenhuma" : novaChavePix;
			MensagemDeAlteracaoDaChavePix = "Chave pix alterada de " + original + " para " + nova;
		}
		
		/// <summary>
		/// DateTime.Today is local midnight, so every change detected on the same day gets the same
		/// DataAlteracao. The Id is this object's value at the moment of the call.
		/// </summary>
		private AlteracaoParticipanteSpedBO criaAlteracaoSped (string numeroDoCampo, string conteudoAnterior) {
			return new AlteracaoParticipanteSpedBO {
				ConteudoAnterior = conteudoAnterior,
				DataAlteracao = DateTime.Today,
				IdClienteFornecedor = Id,
				NumeroDoCampo = numeroDoCampo
			};
		}
		#endregion Atualização
		
		/// <summary>
		/// Links the parent to one category id. AdicionaCategoria sets its IdClienteFornecedor and
		/// repository, and ClienteFornecedorChanged keeps them in step afterwards.
		/// </summary>
		public class Categoria : BasicBO {

			#region Propriedades
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idClienteFornecedor;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idCategoria;
			
			public int IdClienteFornecedor { 
				get {
					return idClienteFornecedor;
				} 
				set {
					if (idClienteFornecedor == value) 
						return;
					
					idClienteFornecedor = value;
					notifica(PropertyNames.IdClienteFornecedor);
				}
			}
			public int IdCategoria { 
				get {
					return idCategoria;
				} 
				set {
					if (idCategoria == value) 
						return;
					
					idCategoria = value;
					notifica(PropertyNames.IdCategoria);
				}
			}
			#endregion Propriedades
			#region Notificações
			/// <summary>
			/// Handler attached by AdicionaCategoria. The sender is cast with as, so it must be a
			/// ClienteFornecedorBO or a NullReferenceException follows. Property names other than
			/// "Id" and "Repositorio" are ignored. The repository is written straight to the field.
			/// </summary>
			public void ClienteFornecedorChanged(object sender, PropertyChangedEventArgs e) {
				switch (e.PropertyName) {
					case "Id":
						IdClienteFornecedor = (sender as ClienteFornecedorBO).Id;
						break;
					case "Repositorio":
						repositorio = (sender as ClienteFornecedorBO).Repositorio;
						break;
				}
			}			 
			#endregion Notificações
		}
		
		/// <summary>
		/// Bank account of the parent. CodigoAgencia and Numero may carry a check digit after a
		/// hyphen, and the computed properties below split it off.
		/// </summary>
		public class ContaCorrente : BasicBO {

			#region Propriedades
			private int idBanco;
			private BancoBO banco;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idClienteFornecedor;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string codigoAgencia;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string nomeDoFavorecido;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string numero;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string tipoDeConta;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string operacao;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string variacao;
			
			public int IdClienteFornecedor { 
				get {
					return idClienteFornecedor;
				} 
				set {
					if (idClienteFornecedor == value) 
						return;
					
					idClienteFornecedor = value;
					notifica(PropertyNames.IdClienteFornecedor);
				}
			}
			public int IdBanco { 
				get {
					return idBanco;
				} 
				set {
					if (idBanco == value) 
						return;
					
					// Clears the cached bank so that the next Banco read loads the one for the new
					// id.
					banco = null;
					idBanco = value;
					notifica(PropertyNames.Banco);
					notifica(PropertyNames.IdBanco);
				}
			}
			public string CodigoAgencia {
				get { return codigoAgencia; }
				set {
					if (String.Equals(codigoAgencia, value, StringComparison.Ordinal)) 
						return;
					codigoAgencia = value;
					// Notifies the two properties computed from the branch code along with the
					// code itself.
					notifica(PropertyNames.CodigoAgenciaSemDigitoVerificador);
					notifica(PropertyNames.DigitoVerificadorDaAgencia);
					notifica(PropertyNames.CodigoAgencia);
				}
			}
			public string NomeDoFavorecido {
				get { return nomeDoFavorecido; }
				set {
					if (String.Equals(nomeDoFavorecido, value, StringComparison.Ordinal)) 
						return;
					nomeDoFavorecido = value;
					notifica(PropertyNames.NomeDoFavorecido);
				}
			}
			public string Numero {
				get { return numero; }
				set {
					if (String.Equals(numero, value, StringComparison.Ordinal)) 
						return;
					numero = value;
					// Notifies the three properties computed from Numero before Numero itself.
					notifica(PropertyNames.NumeroContaSemDigitoVerificador);
					notifica(PropertyNames.DigitoVerificadorDaConta);
					notifica(PropertyNames.DigitoVerificadorDaAgenciaConta);
					notifica(PropertyNames.Numero);
				}
			}
			public string TipoDeConta {
				get { return tipoDeConta; }
				set {
					if (String.Equals(tipoDeConta, value, StringComparison.Ordinal)) 
						return;
					tipoDeConta = value;
					notifica(PropertyNames.TipoDeConta);
				}
			}
			public string Operacao {
				get { return operacao; }
				set {
					if (String.Equals(operacao, value, StringComparison.Ordinal)) 
						return;
					operacao = value;
					notifica(PropertyNames.Operacao);
				}
			}
			public string Variacao {
				get { return variacao; }
				set {
					if (String.Equals(variacao, value, StringComparison.Ordinal)) 
						return;
					variacao = value;
					notifica(PropertyNames.Variacao);
				}
			}
			/// <summary>
			/// Takes the text before the first hyphen and converts it with ToInt. For "1234-5",
			/// IndexOf returns 4, so Left(4) is converted. With no hyphen, or a hyphen at position
			/// 0, the whole text is converted; null gives 0.
			/// </summary>
			public int CodigoAgenciaSemDigitoVerificador {
				get {
					if (CodigoAgencia == null) 
						return 0;
					var pos = CodigoAgencia.IndexOf("-", StringComparison.Ordinal);
					return pos > 0 ? CodigoAgencia.Left(pos).ToInt() : CodigoAgencia.ToInt();
				}			
			}
			/// <summary>
			/// Returns the single character after the first hyphen: "1234-5" gives "5", and
			/// "1234-56" also gives "5". Null, no hyphen, or a hyphen at position 0 each return one
			/// space. So does "1234-", where Substring(5, 1) throws ArgumentOutOfRangeException and
			/// is caught.
			/// </summary>
			public string DigitoVerificadorDaAgencia {
				get {
					if (CodigoAgencia == null) 
						return " ";
					var pos = CodigoAgencia.IndexOf("-", StringComparison.Ordinal);
					if (pos <= 0) 
						return " ";
					try {
						return CodigoAgencia.Substring(pos + 1, 1);
					} catch (Exception) {
						return " ";
					}
				}
			}
			/// <summary>
			/// Same splitting as CodigoAgenciaSemDigitoVerificador, applied to Numero.
			/// </summary>
			public int NumeroContaSemDigitoVerificador {
				get {
					if (Numero == null) 
						return 0;
					var pos = Numero.IndexOf("-", StringComparison.Ordinal);
					return pos > 0 ? Numero.Left(pos).ToInt() : Numero.ToInt();
				}			
			}
			/// <summary>
			/// Same rules as DigitoVerificadorDaAgencia, applied to Numero; new string(' ', 1) is
			/// simply a one-space string.
			/// </summary>
			public string DigitoVerificadorDaConta {
				get {
					if (Numero == null) 
						return new string(' ', 1);
					var pos = Numero.IndexOf("-", StringComparison.Ordinal);
					if (pos <= 0) 
						return new string(' ', 1);
					try {
						return Numero.Substring(pos + 1, 1);
					} catch (Exception) {
						return new string(' ', 1);
					}
				}
			}
			/// <summary>
			/// Reads Numero with exactly the same steps as DigitoVerificadorDaConta, so the two
			/// always return the same value.
			/// </summary>
			public string DigitoVerificadorDaAgenciaConta {
				get {
					if (Numero == null) 
						return new string(' ', 1);
					var pos = Numero.IndexOf("-", StringComparison.Ordinal);
					if (pos <= 0) 
						return new string(' ', 1);
					try {
						return Numero.Substring(pos + 1, 1);
					} catch (Exception) {
						return new string(' ', 1);
					}
				}
			}
			/// <summary>
			/// Loads by idBanco and caches the result until IdBanco changes; a bank that is not
			/// found throws. Unlike Municipio, the loaded bank's repository is always overwritten
			/// with this account's repository.
			/// </summary>
			public BancoBO Banco {
				get {
					if (banco != null)
						return banco;
					banco = repositorio.Bancos.Consulta(idBanco);
					if (banco == null)
						throw new Exception(string.Format("Banco {0} não encontrado!", idBanco));
					banco.Repositorio = repositorio;
					return banco;
				}
			}
			#endregion Propriedades
			#region Notificações
			/// <summary>
			/// Same handler as in Categoria: it keeps IdClienteFornecedor and the repository in
			/// step with the ClienteFornecedorBO that raised the event.
			/// </summary>
			public void ClienteFornecedorChanged(object sender, PropertyChangedEventArgs e) {
				switch (e.PropertyName) {
					case "Id":
						IdClienteFornecedor = (sender as ClienteFornecedorBO).Id;
						break;
					case "Repositorio":
						repositorio = (sender as ClienteFornecedorBO).Repositorio;
						break;
				}
			}			 
			#endregion Notificações
		}

		/// <summary>
		/// Holds the parent's Pix key, key type, an optional bank id and a separate DadosPixBancoBO
		/// with a bank code and name. Atualiza looks only at Chave when deciding whether to log a
		/// change.
		/// </summary>
		public class DadosPixBO : BasicBO {
			#region Propriedades
			private int? idBanco;
			private BancoBO banco;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string tipoDeChave;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string chave;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DadosPixBancoBO dadosPixBanco;
			
			/// <summary>
			/// Notifies only IdBanco. Banco here returns the DadosPixBancoBO, which this setter
			/// does not touch.
			/// </summary>
			public int? IdBanco {
				get { return idBanco; }
				set {
					if (Object.Equals(idBanco, value)) 
						return;
					banco = null;
					idBanco = value;
					notifica(PropertyNames.IdBanco);
				}
			}
			public string TipoDeChave {
				get { return tipoDeChave; }
				set {
					if (String.Equals(tipoDeChave, value, StringComparison.Ordinal)) 
						return;
					tipoDeChave = value;
					notifica(PropertyNames.TipoDeChave);
				}
			}
			public string Chave {
				get { return chave; }
				set {
					if (String.Equals(chave, value, StringComparison.Ordinal)) 
						return;
					chave = value;
					notifica(PropertyNames.Chave);
				}
			}
			public DadosPixBancoBO Banco {
				get { return dadosPixBanco; }
				set {
					if (Object.Equals(dadosPixBanco, value)) 
						return;
					dadosPixBanco = value;
					notifica(PropertyNames.Banco);
				}
			}			
			#endregion
		}
		/// <summary>
		/// A code and name pair with the same guarded, notifying setters as the other types.
		/// </summary>
		public class DadosPixBancoBO : BasicBO {
			#region Propriedades
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string codigo;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string nome;
			
			public string Codigo {
				get { return codigo; }
				set {
					if (String.Equals(codigo, value, StringComparison.Ordinal)) 
						return;
					codigo = value;
					notifica(PropertyNames.Codigo);
				}
			}
			public string Nome {
				get { return nome; }
				set {
					if (String.Equals(nome, value, StringComparison.Ordinal)) 
						return;
					nome = value;
					notifica(PropertyNames.Nome);
				}
			}
			#endregion
		}
	}
}
