/*
 * Represents one account in the IRPF chart of accounts, stored as a node in a tree linked by
 * IdContaMae. Every setter raises change notifications through OnAfterChange, including for the
 * derived flags that read that property. Flags, child lists, validation and code generation all
 * read the inherited repositorio, which must be set before they are used; child accounts are given
 * the parent's repository before their own repository-backed members run.
 * AtualizaContasSubordinadas pushes DRE group, nature, grade and classification down the tree, and
 * Valida gathers every rule failure into a single exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataTransfer.DTO;
using Infra.TypeExtension;

namespace Domain.IRPF
{
    public class ContaIRPFBO : BasicBO
    {
        /// <summary>
        /// Each setter returns early when the value is unchanged, using ordinal comparison for
        /// strings, so notifications fire only on a real change.
        /// </summary>
        public int CodigoReduzido {
            get => this.codigoReduzido;
            set {
                if (this.codigoReduzido == value)
                    return;
                this.codigoReduzido = value;
                OnAfterChange("CodigoReduzido");
            }
        }

        /// <summary>
        /// The two subordinate-list names are notified too because both lists are filtered by
        /// parent id; null marks an account with no parent.
        /// </summary>
        public int? IdContaMae {
            get => this.idContaMae;
            set {
                if (Equals(this.idContaMae, value))
                    return;
                this.idContaMae = value;
                OnAfterChange("ContasSubordinadas");
                OnAfterChange("ContasSubordinadasTodosOsGraus");
                OnAfterChange("IdContaMae");
            }
        }

        public string Natureza {
            get => this.natureza;
            set {
                if (string.Equals(this.natureza, value, StringComparison.Ordinal))
                    return;
                this.natureza = value;
                OnAfterChange("Natureza");
            }
        }

        public string Nome {
            get => this.nome;
            set {
                if (string.Equals(this.nome, value, StringComparison.Ordinal))
                    return;
                this.nome = value;
                OnAfterChange("Nome");
            }
        }

        public int SequenciaClassificacao {
            get => this.sequenciaClassificacao;
            set {
                if (this.sequenciaClassificacao == value)
                    return;
                this.sequenciaClassificacao = value;
                OnAfterChange("SequenciaClassificacao");
            }
        }

        /// <summary>
        /// IsContaSintetica is notified here because it compares Grau with the highest grade stored
        /// in the repository.
        /// </summary>
        public int Grau {
            get => this.grau;
            set {
                if (this.grau == value)
                    return;
                this.grau = value;
                OnAfterChange("IsContaSintetica");
                OnAfterChange("Grau");
            }
        }

        public bool Ativa {
            get => this.ativa;
            set {
                if (this.ativa == value)
                    return;
                this.ativa = value;
                OnAfterChange("Ativa");
            }
        }

        public string GrupoDoDRE {
            get => this.grupoDoDRE;
            set {
                if (string.Equals(this.grupoDoDRE, value, StringComparison.Ordinal))
                    return;
                this.grupoDoDRE = value;
                OnAfterChange("IsDespesa");
                OnAfterChange("IsResultado");
                OnAfterChange("IsReceita");
                OnAfterChange("GrupoDoDRE");
            }
        }

        /// <summary>
        /// IsAtivo and IsPassivo are derived from the first character of the classification, so
        /// both are notified.
        /// </summary>
        public string Classificacao {
            get => this.classificacao;
            set {
                if (string.Equals(this.classificacao, value, StringComparison.Ordinal))
                    return;
                this.classificacao = value;
                OnAfterChange("IsAtivo");
                OnAfterChange("IsPassivo");
                OnAfterChange("Classificacao");
            }
        }

        public string ClassificacaoDestino {
            get => this.classificacaoDestino;
            set {
                if (string.Equals(this.classificacaoDestino, value, StringComparison.Ordinal))
                    return;
                this.classificacaoDestino = value;
                OnAfterChange("ClassificacaoDestino");
            }
        }

        public bool IsAtivo {
            get {
                if (string.IsNullOrEmpty(this.Classificacao))
                    return false;
                // For example, "1.02.007" gives true here and in IsPassivo gives false; null or
                // empty classifications make both flags false.
                return this.Classificacao.Left(1) == "1";
            }
        }

        public bool IsPassivo {
            get {
                if (string.IsNullOrEmpty(this.Classificacao))
                    return false;
                return this.Classificacao.Left(1) == "2";
            }
        }

        /// <summary>
        /// The parameter is read on first access and cached in the nullable field, so later changes
        /// to it go unseen by this instance.
        /// </summary>
        public bool IsCodigoReduzidoAutomatico {
            get {
                if (this.isCodigoReduzidoAutomatico != null)
                    return (bool)this.isCodigoReduzidoAutomatico;
                this.isCodigoReduzidoAutomatico = this.repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONTA_IRPF_CODIGO_REDUZIDO_AUTOMATICO");
                return (bool)this.isCodigoReduzidoAutomatico;
            }
        }

        /// <summary>
        /// With a highest grade of 4, accounts of grades 1 to 3 are synthetic and grade-4 accounts
        /// are analytical.
        /// </summary>
        public bool IsContaSintetica => this.Grau < this.repositorio.ContasIRPF.ConsultaMaiorGrau();

        public bool IsDespesa => this.GrupoDoDRE == "DESPESAS";

        public bool IsReceita => this.GrupoDoDRE == "RECEITAS";

        public bool IsResultado => this.IsReceita || this.IsDespesa;

        /// <summary>
        /// Any repository failure is passed on to the caller, so an empty list always means
        /// "no children".
        /// </summary>
        public List<ContaIRPFBO> ContasSubordinadas {
            get {
                return this.repositorio.ContasIRPF.ListaContas().Where(c => c.IdContaMae.HasValue && c.IdContaMae.Value == this.Id).ToList();
            }
        }

        /// <summary>
        /// Direct children come first, followed by each child's descendants in child order; each
        /// child gets this repository before its own recursive read uses it.
        /// </summary>
        public List<ContaIRPFBO> ContasSubordinadasTodosOsGraus {
            get {
                var listaFilhos = this.repositorio.ContasIRPF.ListaContas().Where(c => c.IdContaMae == this.Id).ToList();
                var listaNetos = new List<ContaIRPFBO>();
                foreach (var contaIRPF in listaFilhos) {
                    contaIRPF.Repositorio = this.repositorio;
                    listaNetos.AddRange(contaIRPF.ContasSubordinadasTodosOsGraus);
                }
                listaFilhos.AddRange(listaNetos);
                return listaFilhos;
            }
        }


        private bool? isCodigoReduzidoAutomatico;
        private int codigoReduzido;
        private int? idContaMae;
        private string natureza;
        private string nome;
        private int sequenciaClassificacao;
        private int grau;
        private bool ativa;
        private string grupoDoDRE;
        private string classificacao;
        private string classificacaoDestino;

        /// <summary>
        /// With the current highest code at 120, this returns 121; nothing is reserved, so two
        /// calls before saving return the same value.
        /// </summary>
        public int GeraCodigoReduzido() => this.repositorio.ContasIRPF.ConsultaMaiorCodigoReduzido() + 1;

        public ContaIRPFBO() { }

        /// <summary>
        /// Values go through the setters, so each changed field raises its notifications; TimeStamp
        /// is copied last, straight from the DTO.
        /// </summary>
        public void Atualiza(ContaIRPFDTO contaDTO)
        {
            this.Ativa = contaDTO.Ativa;
            this.Classificacao = contaDTO.Classificacao;
            this.ClassificacaoDestino = contaDTO.ClassificacaoDestino;
            this.CodigoReduzido = contaDTO.CodigoReduzido;
            this.GrupoDoDRE = contaDTO.GrupoDoDRE;
            this.Grau = contaDTO.Grau;
            this.IdContaMae = contaDTO.IdContaMae;
            this.Natureza = contaDTO.Natureza;
            this.Nome = contaDTO.Nome;
            this.SequenciaClassificacao = contaDTO.SequenciaClassificacao;
            this.TimeStamp = contaDTO.TimeStamp;
        }

        /// <summary>
        /// graus maps grade number to its digit count; an empty dictionary makes Max throw
        /// InvalidOperationException before any child is touched.
        /// </summary>
        public void AtualizaContasSubordinadas(IDictionary<int, GrauDeContaContabilDTO> graus)
        {
            var grauMaximo = graus.Values.Max(g => g.Grau);

            foreach (var contaIRPF in this.ContasSubordinadas)
            {
                contaIRPF.Repositorio = this.repositorio;
                contaIRPF.GrupoDoDRE = GrupoDoDRE;
                contaIRPF.Natureza = Natureza;
                contaIRPF.Grau = this.Grau + 1;
                // Children processed before the throw keep their new values, because nothing is
                // rolled back.
                if (contaIRPF.Grau > grauMaximo)
                    throw new Exception("Limite de graus ultrapassado!");

                // A grade missing from graus throws KeyNotFoundException, and a null Digitos
                // throws InvalidOperationException.
                var digitosDoGrau = graus[contaIRPF.Grau].Digitos.Value;
                var sequencia = contaIRPF.SequenciaClassificacao;

                // The classification is built on this parent's value: with parent "1.02", 3 digits
                // and sequence 7, the child gets "1.02.007".
                contaIRPF.Classificacao = this.CalculaClassificacao(digitosDoGrau, sequencia);
                
                // Recursing after the child's own classification is set lets grandchildren build
                // on the updated value.
                contaIRPF.AtualizaContasSubordinadas(graus);
            }
        }

        /// <summary>
        /// Every rule is checked before anything is thrown, so the exception message lists all
        /// failures, one per line.
        /// </summary>
        public void Valida()
        {
            var mensagens = new StringBuilder();

            // A reduced code is required only when it is not generated automatically and the
            // account is analytical.
            if (!(this.IsCodigoReduzidoAutomatico || this.IsContaSintetica) && this.CodigoReduzido == 0)
                mensagens.AppendLine("Código reduzido não informado!");

            // The uniqueness check skips the account's own Id so that re-saving an existing
            // account passes.
            if (this.CodigoReduzido != 0 && this.repositorio.ContasIRPF.ListaContas().Any(c => c.CodigoReduzido == this.CodigoReduzido && !(c.Id == this.Id)))
                mensagens.AppendLine("Código reduzido já utilizado!");

            // A null parent is allowed for root accounts; only an explicit 0 is rejected.
            if (this.IdContaMae == 0)
                mensagens.AppendLine("Conta mãe não informada!");

            if (this.IdContaMae == this.Id)
                mensagens.AppendLine("Conta mãe inválida!");

            if (this.SequenciaClassificacao == 0)
                mensagens.AppendLine("Classificação inválida!");

            if (this.repositorio.ContasIRPF.ListaContas().Count(c => c.Classificacao == this.Classificacao && !(c.Id == this.Id)) > 0)
                mensagens.AppendLine("Classificação já utilizada!");

            if (string.IsNullOrEmpty(this.Nome))
                mensagens.AppendLine("Nome não informado!");

            if (mensagens.Length > 0)
                throw new Exception(mensagens.ToString());
        }

        /// <summary>
        /// Returns null when the grade has no digits; otherwise the sequence is zero-padded to
        /// digitosDoGrau, so sequence 12 with 4 digits gives "0012".
        /// </summary>
        private String CalculaClassificacao(int digitosDoGrau, int sequencia)
        {
            if (digitosDoGrau == 0)
                return null;

            string mascara = new String('0', digitosDoGrau);

            int numero = sequencia;
            string parteNumerica = numero.ToString(mascara);

            // A root parent with no classification yields just the numeric part, with no leading
            // dot.
            var classificacaoTemp = string.IsNullOrEmpty(this.Classificacao) ? parteNumerica : this.Classificacao + '.' + parteNumerica;

            return classificacaoTemp;
        }
    }
}
