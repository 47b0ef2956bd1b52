/*
 * Models a rural property: its registry identifiers, its address, a municipality and an optional
 * state registration loaded on demand from the repository, and two child lists of partners and
 * explorations. Each property setter ignores a value equal to the current one and otherwise calls
 * RegistraMudancaDePropriedade. Children are added through the Adiciona methods, which stamp them
 * with this property's Id and repository and subscribe their ImovelChanged handler to this
 * object's PropertyChanged event. That handler lets later changes to Id or Repositorio reach every
 * child. Atualiza copies a DTO onto the object and rebuilds both child lists, reusing saved
 * children matched by Id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.Vendas;
using Constants.VO;

namespace Domain.Imobilizado
{
    /// <summary>
    /// Representa um imóvel rural
    /// </summary>
    public class ImovelRuralBO : BasicBO
    {
        /// <summary>
        /// Key for the lazily loaded municipality; changing it through IdMunicipio clears the
        /// cached municipio so the next read queries again.
        /// </summary>
        private int idMunicipio;
        private int? idInscricaoEstadual;
        /// <summary>
        /// Cache filled by the Municipio getter; null means not loaded yet.
        /// </summary>
        private MunicipioBO municipio;
        /// <summary>
        /// Cache filled by the InscricaoEstadual getter; null means not loaded or no registration
        /// linked.
        /// </summary>
        private InscricaoEstadualBO inscricaoEstadual;
        private string matricula;
        private string nirf;
        private string caepf;
        private bool isImovelPrincipalDaInscricao;
        private bool isHabilitadoParaLancamentos;
        private string nome;
        private string endereco;
        private string numero;
        private string complemento;
        private string bairro;
        private string cep;

        /// <summary>
        /// Código da matrícula
        /// </summary>
        public string Matricula
        {
            get { return matricula; }
            set
            {
                // The comparison is ordinal, so a change only in letter case counts as a change
                // and is registered. Assigning null over null is ignored.
                if (string.Equals(matricula, value, StringComparison.Ordinal)) return;
                matricula = value;
                RegistraMudancaDePropriedade(PropertyNames.Matricula);
            }
        }

        /// <summary>
        /// Número do Imóvel na Receita Federal do Brasil
        /// </summary>
        public string Nirf
        {
            get { return nirf; }
            set
            {
                if (string.Equals(nirf, value, StringComparison.Ordinal)) return;
                nirf = value;
                RegistraMudancaDePropriedade(PropertyNames.Nirf);
            }
        }

        /// <summary>
        /// Número do Cadastro Específico do INSS 
        /// </summary>
        public string Caepf
        {
            get { return caepf; }
            set
            {
                if (string.Equals(caepf, value, StringComparison.Ordinal)) return;
                caepf = value;
                RegistraMudancaDePropriedade(PropertyNames.Caepf);
            }
        }

        /// <summary>
        /// Id da inscrição estadual de empregador rural à qual este imóvel está vinculado
        /// </summary>
        public int? IdInscricaoEstadual
        {
            get { return idInscricaoEstadual; }
            set
            {
                // Object.Equals on the nullable values treats null and null as equal and compares
                // present values by number, so reassigning the same id is ignored.
                if (Equals(idInscricaoEstadual, value)) return;
                idInscricaoEstadual = value;
                // Both the navigation name and the id are registered, because the lazily loaded
                // InscricaoEstadual now points to a different record.
                RegistraMudancaDePropriedade(PropertyNames.InscricaoEstadual);
                RegistraMudancaDePropriedade(PropertyNames.IdInscricaoEstadual);
                // Dropping the cached object makes the next InscricaoEstadual read fetch the
                // registration for the new id, or return null when the id was cleared.
                inscricaoEstadual = null;
            }
        }

        /// <summary>
        /// Indica se este imóvel é o imóvel principal da inscrição de empregador rural à qual este imóvel está associado
        /// </summary>
        public bool IsImovelPrincipalDaInscricao
        {
            get { return isImovelPrincipalDaInscricao; }
            set
            {
                // Only a real change of the flag is registered.
                if (isImovelPrincipalDaInscricao == value) return;
                isImovelPrincipalDaInscricao = value;
                RegistraMudancaDePropriedade(PropertyNames.IsImovelPrincipalDaInscricao);
            }
        }

        /// <summary>
        /// Indica se este imóvel está habilitado para lançamentos.
        /// </summary>
        public bool IsHabilitadoParaLancamentos
        {
            get { return isHabilitadoParaLancamentos; }
            set
            {
                if (isHabilitadoParaLancamentos == value) return;
                isHabilitadoParaLancamentos = value;
                RegistraMudancaDePropriedade(PropertyNames.IsHabilitadoParaLancamentos);
            }
        }

        /// <summary>
        /// Nome do Imóvel
        /// </summary>
        public string Nome
        {
            get { return nome; }
            set
            {
                if (string.Equals(nome, value, StringComparison.Ordinal)) return;
                nome = value;
                RegistraMudancaDePropriedade(PropertyNames.Nome);
            }
        }

        /// <summary>
        /// Logradouro do endereço onde se localiza este imóvel rural
        /// </summary>
        public string Endereco
        {
            get { return endereco; }
            set
            {
                if (string.Equals(endereco, value, StringComparison.Ordinal)) return;
                endereco = value;
                RegistraMudancaDePropriedade(PropertyNames.Endereco);
            }
        }

        /// <summary>
        /// Número do endereço deste imóvel
        /// </summary>
        public string Numero
        {
            get { return numero; }
            set
            {
                if (string.Equals(numero, value, StringComparison.Ordinal)) return;
                numero = value;
                RegistraMudancaDePropriedade(PropertyNames.Numero);
            }
        }

        /// <summary>
        /// Complemento do endereço
        /// </summary>
        public string Complemento
        {
            get { return complemento; }
            set
            {
                if (string.Equals(complemento, value, StringComparison.Ordinal)) return;
                complemento = value;
                RegistraMudancaDePropriedade(PropertyNames.Complemento);
            }
        }

        /// <summary>
        /// Bairro do endereco
        /// </summary>
        public string Bairro
        {
            get { return bairro; }
            set
            {
                if (string.Equals(bairro, value, StringComparison.Ordinal)) return;
                bairro = value;
                RegistraMudancaDePropriedade(PropertyNames.Bairro);
            }
        }

        /// <summary>
        /// Id do município onde se localiza este imóvel
        /// </summary>
        public int IdMunicipio
        {
            get { return idMunicipio; }
            set
            {
                // An int comparison; the default 0 is a normal value here, so setting 0 on a new
                // object registers nothing.
                if (idMunicipio == value) return;
                idMunicipio = value;
                // As with IdInscricaoEstadual, the Municipio name is registered alongside the id
                // since the cached municipality no longer matches.
                RegistraMudancaDePropriedade(PropertyNames.Municipio);
                RegistraMudancaDePropriedade(PropertyNames.IdMunicipio);
                // Clearing the cache forces the next Municipio read to query the repository for
                // the new id.
                municipio = null;
            }
        }

        /// <summary>
        /// Cep do endereco deste imóvel
        /// </summary>
        public string Cep
        {
            get { return cep; }
            set
            {
                if (string.Equals(cep, value, StringComparison.Ordinal)) return;
                cep = value;
                RegistraMudancaDePropriedade(PropertyNames.Cep);
            }
        }

        /// <summary>
        /// Contrapartes/participantes do imóvel.
        /// </summary>
        public List<Contraparte> Contrapartes { get; } = new List<Contraparte>();

        /// <summary>
        /// Exploracoes na qual o imóvel está inserido.
        /// </summary>
        public List<Exploracao> Exploracoes { get; } = new List<Exploracao>();

        /// <summary>
        /// Município onde está localizado o imóvel.
        /// </summary>
        public MunicipioBO Municipio
        {
            get
            {
                // Repeated reads reuse the cached object, so the repository is hit once per id.
                if (municipio != null) return municipio;
                // The stored id is always looked up, including the default 0 when IdMunicipio was
                // never set.
                municipio = repositorio.Municipios.ConsultaMunicipio(idMunicipio);
                // A missing municipality raises an exception instead of returning null, unlike
                // InscricaoEstadual when no id is set.
                if (municipio == null)
                    throw new Exception($"Município {idMunicipio} não encontrado!");
                // An existing repository on the loaded municipality is kept; this one is only
                // filled in when it has none.
                municipio.Repositorio = municipio.Repositorio ?? repositorio;
                return municipio;
            }
        }

        /// <summary>
        /// Inscrição estadual à qual o imóvel rural está vinculado.
        /// </summary>
        public InscricaoEstadualBO InscricaoEstadual
        {
            get
            {
                if (inscricaoEstadual != null) return inscricaoEstadual;
                // Without an id there is nothing linked, so null is returned and the repository is
                // not queried.
                if (!idInscricaoEstadual.HasValue) return null;
                inscricaoEstadual = repositorio.InscricoesEstaduais.Consulta(IdInscricaoEstadual.Value);
                // An id that the repository does not know raises an exception.
                if (inscricaoEstadual == null)
                    throw new Exception($"Inscrição estadual {IdInscricaoEstadual} não encontrada!");
                // Unlike Municipio, the repository is always overwritten on the loaded
                // registration.
                inscricaoEstadual.Repositorio = repositorio;
                return inscricaoEstadual;
            }
        }

        /// <summary>
        /// Adiciona contraparte à coleção de contrapartes.
        /// </summary>
        /// <param name="contraparte"></param>
        public void AdicionaContraparte(Contraparte contraparte)
        {
            // Stamps the child with this property's current Id. The subscription on the next line
            // keeps it in step if Id changes later.
            contraparte.IdImovel = Id;
            contraparte.Repositorio = Repositorio;
            // Once subscribed, the child receives Id and Repositorio changes through
            // ImovelChanged. Adding the same child twice adds two list entries and two
            // subscriptions.
            PropertyChanged += new PropertyChangedEventHandler(contraparte.ImovelChanged);
            // The list itself is get-only but mutable. Adding to it directly skips the stamping
            // and subscription above.
            Contrapartes.Add(contraparte);
        }

        /// <summary>
        /// Adiciona exploracao na coleção de exploracoes deste imóvel.
        /// </summary>
        /// <param name="exploracao"></param>
        public void AdicionaExploracao(Exploracao exploracao)
        {
            exploracao.IdImovel = Id;
            exploracao.Repositorio = Repositorio;
            PropertyChanged += new PropertyChangedEventHandler(exploracao.ImovelChanged);
            Exploracoes.Add(exploracao);
        }

        /// <summary>
        /// Adiciona coleção de contrapartes ao imóvel.
        /// </summary>
        /// <param name="contrapartes"></param>
        public void AdicionaContrapartes(IEnumerable<Contraparte> contrapartes)
        {
            // A null collection throws here, whereas the Remove variants return early on null.
            foreach (var contraparte in contrapartes)
            {
                AdicionaContraparte(contraparte);
            }
        }

        /// <summary>
        /// Adiciona coleção de exploracoes ao imóvel.
        /// </summary>
        /// <param name="exploracoes"></param>
        public void AdicionaExploracoes(IEnumerable<Exploracao> exploracoes)
        {
            foreach (var exploracao in exploracoes)
            {
                AdicionaExploracao(exploracao);
            }
        }

        /// <summary>
        /// Remove contraparte deste imóvel.
        /// </summary>
        /// <param name="contraparte"></param>
        public void RemoveContraparte(Contraparte contraparte)
        {
            // A new delegate with the same target and method compares equal, so this detaches the
            // handler added by AdicionaContraparte. If it was never attached, nothing happens.
            PropertyChanged -= new PropertyChangedEventHandler(contraparte.ImovelChanged);
            // List.Remove deletes only the first matching entry and does nothing if the child is
            // absent.
            Contrapartes.Remove(contraparte);
        }

        /// <summary>
        /// Remove exploracao deste imóvel.
        /// </summary>
        /// <param name="exploracao"></param>
        public void RemoveExploracao(Exploracao exploracao)
        {
            PropertyChanged -= new PropertyChangedEventHandler(exploracao.ImovelChanged);
            Exploracoes.Remove(exploracao);
        }

        /// <summary>
        /// Remove coleção de contrapartes do imóvel.
        /// </summary>
        /// <param name="contrapartes"></param>
        public void RemoveContrapartes(IEnumerable<Contraparte> contrapartes)
        {
            // Null is treated as nothing to remove.
            if(contrapartes == null) return;
            foreach (var contraparte in contrapartes)
            {
                RemoveContraparte(contraparte);
            }
        }

        /// <summary>
        /// Remove coleção de exploracoes do imóvel.
        /// </summary>
        /// <param name="exploracoes"></param>
        public void RemoveExploracoes(IEnumerable<Exploracao> exploracoes)
        {
            // Null is treated as nothing to remove.
            if (exploracoes == null) return;
            foreach (var exploracao in exploracoes)
            {
                RemoveExploracao(exploracao);
            }
        }

        /// <summary>
        /// Atualiza imóvel com os dados do DTO.
        /// </summary>
        /// <param name="imovelDTO"></param>
        public void Atualiza(ImovelRuralDTO imovelDTO)
        {
            // Each setter registers a change only when the DTO value differs, so an unchanged DTO
            // registers nothing for these fields.
            Bairro = imovelDTO.Bairro;
            Caepf = imovelDTO.Caepf;
            Cep = imovelDTO.Cep;
            Complemento = imovelDTO.Complemento;
            Endereco = imovelDTO.Endereco;
            // A new municipality id also clears the cached Municipio, and the same happens for the
            // registration on the next line.
            IdMunicipio = imovelDTO.IdMunicipio;
            IdInscricaoEstadual = imovelDTO.IdInscricaoEstadual;
            IsHabilitadoParaLancamentos = imovelDTO.IsHabilitadoParaLancamentos;
            IsImovelPrincipalDaInscricao = imovelDTO.IsImovelPrincipalDaInscricao;
            Nirf = imovelDTO.Nirf;
            Matricula = imovelDTO.Matricula;
            Nome = imovelDTO.Nome;
            Numero = imovelDTO.Numero;
            // TimeStamp is copied without the equality check the other properties use here.
            TimeStamp = imovelDTO.TimeStamp;

            // The null test can never be true because Contrapartes is a read-only list created
            // with the object. Only saved partners, with a positive Id, are keyed, since unsaved
            // ones are never reused below.
            var contrapartesAtuais = Contrapartes == null
                ? new Dictionary<int, Contraparte>()
                : Contrapartes.Where(p => p.Id > 0).ToDictionary(p => p.Id);

            // A snapshot is needed because RemoveContraparte removes from Contrapartes itself;
            // iterating the live list would throw InvalidOperationException. Removing every child
            // also detaches each handler, so re-adding a reused child does not subscribe it twice.
            RemoveContrapartes(Contrapartes.ToList());

            // Example: current saved children with Ids 3 and 7, and DTO entries with Ids 7 and 0.
            // Child 7 is reused and updated, a new object is created for 0, and child 3 is
            // dropped. A null DTO list throws here.
            foreach (var dto in imovelDTO.Contrapartes)
            {
                // A positive DTO Id that matches no current child still yields a fresh object, and
                // the DTO Id is not copied onto it.
                var contraparte = dto.Id > 0 && contrapartesAtuais.ContainsKey(dto.Id) ? contrapartesAtuais[dto.Id] : new Contraparte();
                contraparte.Cnpj = dto.Cnpj;
                contraparte.CodigoDoTipo = dto.CodigoDoTipo;
                contraparte.Cpf = dto.Cpf;
                contraparte.IdEmpresa = dto.IdEmpresa;
                // The value set here is replaced by this property's Id when AdicionaContraparte
                // runs on the next lines.
                contraparte.IdImovel = dto.IdImovel;
                contraparte.Natureza = dto.Natureza;
                contraparte.Nome = dto.Nome;
                contraparte.PercentagemDeParticipacao = dto.PercentagemDeParticipacao;
                // Re-adding restores the subscription that the bulk removal detached.
                AdicionaContraparte(contraparte);
            }

            // As with the partners, the null branch is unreachable, and only explorations with a
            // positive Id are keyed.
            var exploracoesAtuais = Exploracoes == null
                ? new Dictionary<int, Exploracao>()
                : Exploracoes.Where(p => p.Id > 0).ToDictionary(p => p.Id);

            // Same snapshot reason as for the partners: RemoveExploracao edits the live list.
            RemoveExploracoes(Exploracoes.ToList());

            // Works like the partner loop: matched saved explorations are reused and updated,
            // others are created new, and any left out of the DTO are dropped.
            foreach (var dto in imovelDTO.Exploracoes)
            {
                var exploracao = dto.Id > 0 && exploracoesAtuais.ContainsKey(dto.Id) ? exploracoesAtuais[dto.Id] : new Exploracao();
                exploracao.CodigoDoTipoDeExploracao = dto.CodigoDoTipoDeExploracao;
                exploracao.DataFinal = dto.DataFinal;
                exploracao.DataInicial = dto.DataInicial;
                exploracao.IdEmpresa = dto.IdEmpresa;
                // AdicionaExploracao overwrites this with this property's Id right after.
                exploracao.IdImovel = dto.IdImovel;
                exploracao.PercentagemDeParticipacao = dto.PercentagemDeParticipacao;
                AdicionaExploracao(exploracao);
            }
        }

        #region Classes Aninhadas

        /// <summary>
        /// Representa as contrapartes do imóvel.
        /// </summary>
        public class Contraparte : BasicBO
        {
            /// <summary>
            /// Nested partner of the property. It tracks its own changes and follows the owning
            /// property's Id and repository through ImovelChanged.
            /// </summary>
            private int idImovel;
            /// <summary>
            /// Nullable, so a partner may have no company. The Empresa getter then returns null.
            /// </summary>
            private int? idEmpresa;
            private int codigoDoTipo;
            /// <summary>
            /// Cache for the Empresa getter, cleared whenever IdEmpresa changes.
            /// </summary>
            private EmpresaBO empresa;
            private string nome;
            private string cnpj;
            private string cpf;
            private string natureza;
            private decimal percentagemDeParticipacao;

            /// <summary>
            /// Id do imóvel que é explorado por esta contraparte.
            /// </summary>
            public int IdImovel
            {
                get { return idImovel; }
                set
                {
                    // The owning property's Id is written here on every add and on every Id change
                    // notification; an equal value registers nothing.
                    if (idImovel == value) return;
                    idImovel = value;
                    RegistraMudancaDePropriedade(PropertyNames.IdImovel);
                }
            }

            /// <summary>
            /// Código do tipo desta contraparte
            /// </summary>
            public int CodigoDoTipo
            {
                get { return codigoDoTipo; }
                set
                {
                    if (codigoDoTipo == value) return;
                    codigoDoTipo = value;
                    RegistraMudancaDePropriedade(PropertyNames.CodigoDoTipo);
                }
            }

            /// <summary>
            /// Id da empresa desta contraparte
            /// </summary>
            public int? IdEmpresa
            {
                get { return idEmpresa; }
                set
                {
                    // Null and null compare equal, so clearing an already empty company id is
                    // ignored.
                    if (Equals(idEmpresa, value)) return;
                    idEmpresa = value;
                    // The Empresa name is registered as well, because the cached company is
                    // dropped below.
                    RegistraMudancaDePropriedade(PropertyNames.Empresa);
                    RegistraMudancaDePropriedade(PropertyNames.IdEmpresa);
                    empresa = null;
                }
            }

            /// <summary>
            /// Nome da contraparte
            /// </summary>
            public string Nome
            {
                get { return nome; }
                set
                {
                    if (string.Equals(nome, value, StringComparison.Ordinal)) return;
                    nome = value;
                    RegistraMudancaDePropriedade(PropertyNames.Nome);
                }
            }

            /// <summary>
            /// Natureza da contraparte
            /// </summary>
            public string Natureza
            {
                get { return natureza; }
                set
                {
                    if (string.Equals(natureza, value, StringComparison.Ordinal)) return;
                    natureza = value;
                    RegistraMudancaDePropriedade(PropertyNames.Natureza);
                }
            }

            /// <summary>
            /// CNPJ da empresa
            /// </summary>
            public string Cnpj
            {
                get { return cnpj; }
                set
                {
                    if (string.Equals(cnpj, value, StringComparison.Ordinal)) return;
                    cnpj = value;
                    RegistraMudancaDePropriedade(PropertyNames.Cnpj);
                }
            }

            /// <summary>
            /// CPF da Pessoa física
            /// </summary>
            public string Cpf
            {
                get { return cpf; }
                set
                {
                    if (string.Equals(cpf, value, StringComparison.Ordinal)) return;
                    cpf = value;
                    RegistraMudancaDePropriedade(PropertyNames.Cpf);
                }
            }

            /// <summary>
            /// Percentagem de participação desta contraparte na exploração do imóvel
            /// </summary>
            public decimal PercentagemDeParticipacao
            {
                get { return percentagemDeParticipacao; }
                set
                {
                    // decimal.Equals compares by value regardless of scale, so changing 1.0 to
                    // 1.00 is not a change and nothing is registered.
                    if (decimal.Equals(percentagemDeParticipacao, value)) return;
                    percentagemDeParticipacao = value;
                    RegistraMudancaDePropriedade(PropertyNames.PercentagemDeParticipacao);
                }
            }

            /// <summary>
            /// The owning property subscribes this handler in AdicionaContraparte and detaches it
            /// in RemoveContraparte. Only the "Id" and "Repositorio" names are acted on; every
            /// other property name is ignored. The sender is cast with as, so a sender that is not
            /// an ImovelRuralBO gives null and the member access throws.
            /// </summary>
            public void ImovelChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        // Goes through the IdImovel setter, so the child registers the change when
                        // the owner's new Id differs.
                        IdImovel = (sender as ImovelRuralBO).Id;
                        break;
                    case "Repositorio":
                        // Assigns the field directly, bypassing the Repositorio property.
                        repositorio = (sender as ImovelRuralBO).Repositorio;
                        break;
                }
            }

            /// <summary>
            /// Empresa desta contraparte
            /// </summary>
            public EmpresaBO Empresa
            {
                get
                {
                    // The cached company is reused until IdEmpresa changes.
                    if (empresa != null) return empresa;
                    // No company id means no company, so null is returned without a query.
                    if (!idEmpresa.HasValue) return null;
                    empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa.Value);
                    // An existing repository on the loaded company is kept; this one is only set
                    // when it has none.
                    if (empresa.Repositorio == null) empresa.Repositorio = repositorio;
                    return empresa;
                }
            }
        }

        /// <summary>
        /// Explorações de um imóvel.
        /// </summary>
        public class Exploracao : BasicBO
        {
            /// <summary>
            /// Nested exploration record. It follows the owning property's Id and repository the
            /// same way Contraparte does.
            /// </summary>
            private int idImovel;
            /// <summary>
            /// Not nullable, unlike in Contraparte, so Empresa always queries, even for the default
            /// 0.
            /// </summary>
            private int idEmpresa;
            private DateTime dataInicial;
            /// <summary>
            /// Null DataFinal leaves the exploration period open-ended.
            /// </summary>
            private DateTime? dataFinal;
            private int codigoDoTipoDeExploracao;
            private EmpresaBO empresa;
            private decimal percentagemDeParticipacao;

            /// <summary>
            /// Id do imóvel que é explorado.
            /// </summary>
            public int IdImovel
            {
                get { return idImovel; }
                set
                {
                    if (idImovel == value) return;
                    idImovel = value;
                    RegistraMudancaDePropriedade(PropertyNames.IdImovel);
                }
            }

            /// <summary>
            /// Id da empresa que explora o imóvel.
            /// </summary>
            public int IdEmpresa
            {
                get { return idEmpresa; }
                set
                {
                    if (idEmpresa == value) return;
                    idEmpresa = value;
                    RegistraMudancaDePropriedade(PropertyNames.Empresa);
                    RegistraMudancaDePropriedade(PropertyNames.IdEmpresa);
                    empresa = null;
                }
            }

            /// <summary>
            /// Data inicial do período de exploração deste imóvel
            /// </summary>
            public DateTime DataInicial
            {
                get { return dataInicial; }
                set
                {
                    // DateTime.Equals compares ticks only and ignores Kind, so the same instant
                    // marked Local instead of Utc counts as unchanged.
                    if (DateTime.Equals(dataInicial, value)) return;
                    dataInicial = value;
                    RegistraMudancaDePropriedade(PropertyNames.DataInicial);
                }
            }

            /// <summary>
            /// Data final do período de exploração deste imóvel
            /// </summary>
            public DateTime? DataFinal
            {
                get { return dataFinal; }
                set
                {
                    // Object.Equals on the nullable dates treats null and null as equal; present
                    // dates compare by ticks.
                    if (Equals(dataFinal, value)) return;
                    dataFinal = value;
                    RegistraMudancaDePropriedade(PropertyNames.DataFinal);
                }
            }

            /// <summary>
            /// Código do tipo de exploração deste imóvel
            /// </summary>
            public int CodigoDoTipoDeExploracao
            {
                get { return codigoDoTipoDeExploracao; }
                set
                {
                    if (codigoDoTipoDeExploracao == value) return;
                    codigoDoTipoDeExploracao = value;
                    // IsCondominio and IsParceria are computed from this code, so their names are
                    // registered too, letting listeners on them see the change.
                    RegistraMudancaDePropriedade(PropertyNames.IsCondominio);
                    RegistraMudancaDePropriedade(PropertyNames.IsParceria);
                    RegistraMudancaDePropriedade(PropertyNames.CodigoDoTipoDeExploracao);
                }
            }

            /// <summary>
            /// Percentagem de participação nesta exploração imobiliária
            /// </summary>
            public decimal PercentagemDeParticipacao
            {
                get { return percentagemDeParticipacao; }
                set
                {
                    if (decimal.Equals(percentagemDeParticipacao, value)) return;
                    percentagemDeParticipacao = value;
                    RegistraMudancaDePropriedade(PropertyNames.PercentagemDeParticipacao);
                }
            }

            /// <summary>
            /// Verdadeiro, caso imóvel seja uma exploração de condomínio.
            /// </summary>
            public bool IsCondominio
            {
                // True only when the code equals the Condominio code. A code matching neither
                // constant makes both IsCondominio and IsParceria false.
                get { return CodigoDoTipoDeExploracao == TipoDeExploracaoDeImovelRuralVO.Condominio.Codigo; }
            }

            /// <summary>
            /// Verdadeiro, caso imóvel seja uma exploração de parceria.
            /// </summary>
            public bool IsParceria
            {
                get { return CodigoDoTipoDeExploracao == TipoDeExploracaoDeImovelRuralVO.Parceria.Codigo; }
            }

            /// <summary>
            /// Empresa que explora o imóvel
            /// </summary>
            public EmpresaBO Empresa
            {
                get
                {
                    // The cached company is reused until IdEmpresa changes and clears it.
                    if (empresa != null) return empresa;
                    // Without a repository nothing can be loaded, so an exception is thrown
                    // instead of returning null.
                    if (repositorio == null) throw new Exception("Repositorio não disponível!");
                    empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa);
                    // Unlike Contraparte.Empresa, a missing company raises an exception rather
                    // than giving null.
                    if (empresa == null) throw new Exception("Empresa não encontrada!");
                    // An existing repository on the loaded company is kept; this one is only
                    // filled in when it has none.
                    empresa.Repositorio = empresa.Repositorio ?? repositorio;
                    return empresa;
                }
            }

            /// <summary>
            /// Subscribed by AdicionaExploracao and detached by RemoveExploracao. It reacts only to
            /// "Id", copying it through the IdImovel setter, and to "Repositorio", assigning the
            /// field directly. The as cast gives null for a sender of another type, which then
            /// throws.
            /// </summary>
            public void ImovelChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdImovel = (sender as ImovelRuralBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as ImovelRuralBO).Repositorio;
                        break;
                }
            }
        }

        #endregion
    }
}
