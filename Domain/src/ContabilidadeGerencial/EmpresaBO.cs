/*
 * EmpresaBO holds a company's registration and fiscal settings, its addresses and the ids of users
 * allowed to access it, and converts to and from EmpresaDTO. Each setter stores a value only when
 * it differs from the current one. It then raises change notifications for the property itself,
 * for AsEmpresaDTO and for every derived property that reads it, so observers can refresh computed
 * values. Atualiza pushes a DTO's values back through those setters and rebuilds the address list,
 * while AsEmpresaDTO builds a new DTO on every read. The nested Endereco subscribes to the
 * company's PropertyChanged event when it is added, so the company's Id and repository reach its
 * addresses, and it loads its municipality lazily through that repository.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Financeiro;


#endregion

namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// Id, TimeStamp, the repositorio field, PropertyChanged and NotifyPropertyChanged are used
    /// here but not declared in this class. The properties below add fields and choose which names
    /// to notify on each change.
    /// </summary>
    public class EmpresaBO : BasicBO
    {
        /// <summary>
        /// Backing fields for the public properties. Each is written only by its setter or, for the
        /// lists, through the add and remove methods, so a change always passes through the
        /// notification logic.
        /// </summary>
        private string nome;
        private string natureza;
        private string cnpjCpf;
        private string cpfProdutorRural;
        private bool ativa;
        private string razaoSocial;
        private byte[] logotipo;
        private string serieNFServicos;
        private string municipioNFSe;
        private string optanteSimplesNacional;
        private int? naturezaTributacaoMunicipal;
        private int? idRegimeTributacaoMunicipal;
        private string incentivadorCultural;
        private string numeroCertificadoNFSe;
        private string atividadePrincipal;
        private string telefone;
        private string email;
        private string nomeCertificadoNFe;
        private int codigoRegimeTributario;
        private bool controlarComprasPorEmpenho;
        private int? idEmpresaPrincipal;
        private string urlWebServiceNFSe;
        private string urlWebServiceHomologacaoNFSe;
        private bool isAmbienteDeProducaoNFSe;
        private string senhaWebServiceNFSe;
        private bool isPossuiIncentivoFiscalMunicipio;
        private string numeroCertificadoCTe;
        private string rntrc;
        private string numeroGGN;

        // - PROPRIEDADES - à
        public string Nome
        {
            get => nome;
            set
            {
                // The comparison is ordinal. A case-only change such as "abc" to "ABC" still
                // counts as a change, and so does null versus an empty string. The other string
                // setters in both classes follow the same rule.
                if (string.Equals(nome, value, StringComparison.Ordinal)) return;
                nome = value;
                // AsEmpresaDTO is notified with every company field because the DTO is rebuilt
                // from all of them. Observers of the DTO view therefore refresh after any edit.
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.Nome);
            }
        }

        public string Natureza
        {
            get => natureza;
            set
            {
                if (string.Equals(natureza, value, StringComparison.Ordinal)) return;
                natureza = value;
                // Natureza feeds IsJuridica, IsFisica and CnpjCpfComRotulo, so all three are
                // notified together with the field itself.
                NotifyPropertyChanged(PropertyNames.IsJuridica, PropertyNames.AsEmpresaDTO, PropertyNames.IsFisica, PropertyNames.CnpjCpfComRotulo, PropertyNames.Natureza);
            }
        }

        public string CnpjCpf
        {
            get => cnpjCpf;
            set
            {
                if (string.Equals(cnpjCpf, value, StringComparison.Ordinal)) return;
                cnpjCpf = value;
                // Both the digits-only form and the labelled form are computed from CnpjCpf, so
                // each of them is notified here.
                NotifyPropertyChanged(PropertyNames.CnpjCpfSemFormatacao, PropertyNames.CnpjCpfComRotulo, PropertyNames.AsEmpresaDTO, PropertyNames.CnpjCpf);
            }
        }

        public string CpfProdutorRural
        {
            get => cpfProdutorRural;
            set
            {
                if (string.Equals(cpfProdutorRural, value, StringComparison.Ordinal)) return;
                cpfProdutorRural = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.CpfProdutorRural);
            }
        }

        public bool Ativa
        {
            get => ativa;
            set
            {
                if (ativa == value) return;
                ativa = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.Ativa);
            }
        }

        public string RazaoSocial
        {
            get => razaoSocial;
            set
            {
                if (string.Equals(razaoSocial, value, StringComparison.Ordinal)) return;
                razaoSocial = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.RazaoSocial);
            }
        }

        public byte[] Logotipo
        {
            get => logotipo;
            set
            {
                // Equals on two arrays compares references, not contents. Assigning a new array
                // with identical bytes still notifies, while editing the bytes of the current
                // array in place raises nothing.
                if (Equals(logotipo, value)) return;
                logotipo = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.Logotipo);
            }
        }

        public string SerieNFServicos
        {
            get => serieNFServicos;
            set
            {
                if (string.Equals(serieNFServicos, value, StringComparison.Ordinal)) return;
                serieNFServicos = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.SerieNFServicos);
            }
        }

        public string MunicipioNFSe
        {
            get => municipioNFSe;
            set
            {
                if (string.Equals(municipioNFSe, value, StringComparison.Ordinal)) return;
                municipioNFSe = value;
                // PlataformaNFSe is looked up from MunicipioNFSe, so a new municipality code also
                // announces a possibly different platform.
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.PlataformaNFSe, PropertyNames.MunicipioNFSe);
            }
        }

        public string OptanteSimplesNacional
        {
            get => optanteSimplesNacional;
            set
            {
                if (string.Equals(optanteSimplesNacional, value, StringComparison.Ordinal)) return;
                optanteSimplesNacional = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.OptanteSimplesNacional);
            }
        }

        public int? NaturezaTributacaoMunicipal
        {
            get => naturezaTributacaoMunicipal;
            set
            {
                // Lifted comparison on int?: null equals null, but a change from null to 0 counts
                // as a change and notifies.
                if (naturezaTributacaoMunicipal == value) return;
                naturezaTributacaoMunicipal = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.NaturezaTributacaoMunicipal);
            }
        }

        public int? IdRegimeTributacaoMunicipal
        {
            get => idRegimeTributacaoMunicipal;
            set
            {
                if (idRegimeTributacaoMunicipal == value) return;
                idRegimeTributacaoMunicipal = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.IdRegimeTributacaoMunicipal);
            }
        }

        public string IncentivadorCultural
        {
            get => incentivadorCultural;
            set
            {
                if (string.Equals(incentivadorCultural, value, StringComparison.Ordinal)) return;
                incentivadorCultural = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.IncentivadorCultural);
            }
        }

        public string NumeroCertificadoNFSe
        {
            get => numeroCertificadoNFSe;
            set
            {
                if (string.Equals(numeroCertificadoNFSe, value, StringComparison.Ordinal)) return;
                numeroCertificadoNFSe = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.NumeroCertificadoNFSe);
            }
        }

        public string AtividadePrincipal
        {
            get => atividadePrincipal;
            set
            {
                if (string.Equals(atividadePrincipal, value, StringComparison.Ordinal)) return;
                atividadePrincipal = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.AtividadePrincipal);
            }
        }

        public string Telefone
        {
            get => telefone;
            set
            {
                if (string.Equals(telefone, value, StringComparison.Ordinal)) return;
                telefone = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.Telefone);
            }
        }

        public string Email
        {
            get => email;
            set
            {
                if (string.Equals(email, value, StringComparison.Ordinal)) return;
                email = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.Email);
            }
        }

        public string NomeCertificadoNFe
        {
            get => nomeCertificadoNFe;
            set
            {
                if (string.Equals(nomeCertificadoNFe, value, StringComparison.Ordinal)) return;
                nomeCertificadoNFe = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.NomeCertificadoNFe);
            }
        }

        public int CodigoRegimeTributario
        {
            get => codigoRegimeTributario;
            set
            {
                if (codigoRegimeTributario == value) return;
                codigoRegimeTributario = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.CodigoRegimeTributario);
            }
        }

        public bool ControlarComprasPorEmpenho
        {
            get => controlarComprasPorEmpenho;
            set
            {
                if (controlarComprasPorEmpenho == value) return;
                controlarComprasPorEmpenho = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.ControlarComprasPorEmpenho);
            }
        }

        /// <summary>
        /// The list reference cannot be replaced, but its contents can be. CriaPermissao checks it
        /// to refuse a user who is already authorized, while AdicionaUsuarioAutorizado does not
        /// check.
        /// </summary>
        public List<int> IdsUsuariosAutorizados { get; } = new List<int>();

        public int? IdEmpresaPrincipal
        {
            get => idEmpresaPrincipal;
            set
            {
                if (idEmpresaPrincipal == value) return;
                idEmpresaPrincipal = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.IdEmpresaPrincipal);
            }
        }

        public string UrlWebServiceNFSe
        {
            get => urlWebServiceNFSe;
            set
            {
                if (string.Equals(urlWebServiceNFSe, value, StringComparison.Ordinal)) return;
                urlWebServiceNFSe = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.UrlWebServiceNFSe);
            }
        }

        public string UrlWebServiceHomologacaoNFSe
        {
            get => urlWebServiceHomologacaoNFSe;
            set
            {
                if (string.Equals(urlWebServiceHomologacaoNFSe, value, StringComparison.Ordinal)) return;
                urlWebServiceHomologacaoNFSe = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.UrlWebServiceHomologacaoNFSe);
            }
        }

        public bool IsAmbienteDeProducaoNFSe
        {
            get => isAmbienteDeProducaoNFSe;
            set
            {
                if (isAmbienteDeProducaoNFSe == value) return;
                isAmbienteDeProducaoNFSe = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.IsAmbienteDeProducaoNFSe);
            }
        }

        public string SenhaWebServiceNFSe
        {
            get => senhaWebServiceNFSe;
            set
            {
                if (string.Equals(senhaWebServiceNFSe, value, StringComparison.Ordinal)) return;
                senhaWebServiceNFSe = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.SenhaWebServiceNFSe);
            }
        }

        public bool IsPossuiIncentivoFiscalMunicipio
        {
            get => isPossuiIncentivoFiscalMunicipio;
            set
            {
                if (isPossuiIncentivoFiscalMunicipio == value) return;
                isPossuiIncentivoFiscalMunicipio = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.IsPossuiIncentivoFiscalMunicipio);
            }
        }

        public string NumeroCertificadoCTe
        {
            get => numeroCertificadoCTe;
            set
            {
                if (string.Equals(numeroCertificadoCTe, value, StringComparison.Ordinal)) return;
                numeroCertificadoCTe = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.NumeroCertificadoCTe);
            }
        }

        public string Rntrc
        {
            get => rntrc;
            set
            {
                if (string.Equals(rntrc, value, StringComparison.Ordinal)) return;
                rntrc = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.Rntrc);
            }
        }

        public string NumeroGGN
        {
            get => numeroGGN;
            set
            {
                if (string.Equals(numeroGGN, value, StringComparison.Ordinal)) return;
                numeroGGN = value;
                NotifyPropertyChanged(PropertyNames.AsEmpresaDTO, PropertyNames.NumeroGGN);
            }
        }

        /// <summary>
        /// Items added straight to this list skip AdicionaEndereco. Such an address gets no
        /// IdEmpresa, no repository and no subscription to company changes, and RemoveEndereco
        /// would then unsubscribe a handler that was never attached.
        /// </summary>
        public List<Endereco> Enderecos { get; } = new List<Endereco>();

        /// <summary>
        /// The match is exact and case-sensitive. "juridica", null or any other value makes both
        /// IsJuridica and IsFisica false, so the two flags are not guaranteed to be complementary.
        /// </summary>
        public bool IsJuridica => Natureza == "JURIDICA";

        public bool IsFisica => Natureza == "FISICA";

        /// <summary>
        /// Only dots, slashes and hyphens are removed. For example, "12.345.678/0001-90" becomes
        /// "12345678000190". A null CnpjCpf yields null, and spaces or other characters are kept.
        /// </summary>
        public string CnpjCpfSemFormatacao =>
            CnpjCpf?.Replace(".", "").Replace("/", "").Replace("-", "");

        public string CnpjCpfComRotulo
        {
            get
            {
                if (string.IsNullOrEmpty(CnpjCpf))
                    return string.Empty;

                // Any value that is not exactly "FISICA", including null, gets the CNPJ label. For
                // example, Natureza "FISICA" with "123.456.789-00" gives "CPF 123.456.789-00".
                string rotulo = IsFisica ? "CPF" : "CNPJ";
                return rotulo + " " + CnpjCpf;
            }
        }

        /// <summary>
        /// Returns the first address flagged IsSede in list order, so later flagged addresses are
        /// ignored. The result is null when no address is flagged.
        /// </summary>
        public Endereco EnderecoDaSede =>
            Enderecos.Where(endereco => endereco.IsSede).FirstOrDefault();

        public EmpresaDTO AsEmpresaDTO
        {
            get
            {
                // A new DTO is built on every read, so edits to it never flow back into this
                // object; Atualiza does that. Logotipo is a reference copy, so the DTO shares the
                // same byte array.
                EmpresaDTO empresaDTO = new EmpresaDTO
                {
                    Ativa = Ativa,
                    AtividadePrincipal = AtividadePrincipal,
                    CnpjCpf = CnpjCpf,
                    CpfProdutorRural = CpfProdutorRural,
                    CodigoRegimeTributario = CodigoRegimeTributario,
                    ControlarComprasPorEmpenho = ControlarComprasPorEmpenho,
                    Email = Email,
                    Id = Id,
                    IdEmpresaPrincipal = IdEmpresaPrincipal,
                    NaturezaTributacaoMunicipal = NaturezaTributacaoMunicipal,
                    IdRegimeTributacaoMunicipal = IdRegimeTributacaoMunicipal,
                    IncentivadorCultural = IncentivadorCultural,
                    IsAmbienteDeProducaoNFSe = IsAmbienteDeProducaoNFSe,
                    IsFisica = IsFisica,
                    IsJuridica = IsJuridica,
                    IsPossuiIncentivoFiscalMunicipio = IsPossuiIncentivoFiscalMunicipio,
                    Logotipo = Logotipo,
                    MunicipioNFSe = MunicipioNFSe,
                    Natureza = Natureza,
                    Nome = Nome,
                    NomeCertificadoNFe = NomeCertificadoNFe,
                    NumeroCertificadoCTe = NumeroCertificadoCTe,
                    NumeroCertificadoNFSe = NumeroCertificadoNFSe,
                    NumeroGGN = NumeroGGN,
                    OptanteSimplesNacional = OptanteSimplesNacional,
                    RazaoSocial = RazaoSocial,
                    Rntrc = Rntrc,
                    SenhaWebServiceNFSe = SenhaWebServiceNFSe,
                    SerieNFServicos = SerieNFServicos,
                    Telefone = Telefone,
                    TimeStamp = TimeStamp,
                    UrlWebServiceNFSe = UrlWebServiceNFSe,
                    UrlWebServiceHomologacaoNFSe = UrlWebServiceHomologacaoNFSe,
                    Enderecos = new List<EmpresaDTO.Endereco>()
                };
                // Reading f.Municipio for each address can trigger a repository lookup. If an
                // address has no repository or an unknown IdMunicipio, building the DTO throws.
                foreach (var f in Enderecos)
                {
                    var end = new EmpresaDTO.Endereco
                    {
                        Bairro = f.Bairro,
                        Cep = f.Cep,
                        CodigoIbgeDoMunicipio = f.Municipio.CodigoIBGE,
                        CodigoTomDoMunicipio = f.Municipio.CodigoTom,
                        Complemento = f.Complemento,
                        Id = f.Id,
                        IdEmpresa = f.IdEmpresa,
                        IdMunicipio = f.IdMunicipio,
                        InscricaoEstadual = f.InscricaoEstadual,
                        IsCobranca = f.IsCobranca,
                        IsCorrespondencia = f.IsCorrespondencia,
                        IsEntrega = f.IsEntrega,
                        IsFaturamento = f.IsFaturamento,
                        IsSede = f.IsSede,
                        Logradouro = f.Logradouro,
                        NomeDoMunicipio = f.Municipio.Nome,
                        NomeDoMunicipioESiglaDoEstado = f.Municipio.Nome + " - " + f.Municipio.Estado.Sigla,
                        Numero = f.Numero,
                        Roteiro = f.Roteiro,
                        SiglaDoEstado = f.Municipio.Estado.Sigla,
                        TimeStamp = f.TimeStamp
                    };
                    empresaDTO.Enderecos.Add(end);
                }

                return empresaDTO;
            }
        }

        /// <summary>
        /// A blank or whitespace-only code gives null without any lookup. An unknown code also
        /// gives null through the null-conditional operator instead of throwing.
        /// </summary>
        public Constants.VO.PlataformaNFSeVO PlataformaNFSe =>
            string.IsNullOrWhiteSpace(MunicipioNFSe) ? null : Constants.VO.MunicipioNFSeVO.Municipio(MunicipioNFSe)?.Plataforma;

        // - MÉTODOS - à
        public void AdicionaEndereco(Endereco endereco)
        {
            // The address inherits the company's current Id and repository at the moment it is
            // added. Later changes reach it only through the subscription below.
            endereco.IdEmpresa = Id;
            endereco.Repositorio = repositorio;
            // With this subscription, EmpresaChanged keeps the address's IdEmpresa and repository
            // in step with the company. An example is a company that gets its Id after it is
            // saved.
            PropertyChanged += endereco.EmpresaChanged;
            // No duplicate check is made. Adding the same instance twice lists it twice and
            // subscribes its handler twice.
            Enderecos.Add(endereco);
        }

        public void AdicionaEnderecos(IEnumerable<Endereco> enderecos)
        {
            // Adds each address in the order the sequence yields it, with the same wiring as a
            // single add.
            foreach (var enderecoBO in enderecos) AdicionaEndereco(enderecoBO);
        }

        public void RemoveEndereco(Endereco endereco)
        {
            // Unknown addresses are ignored, so removing an address twice is harmless.
            if (!Enderecos.Contains(endereco)) return;
            Enderecos.Remove(endereco);
            // The handler is detached after the address leaves the list. If an instance was added
            // twice, a single call removes only one listing and one subscription.
            PropertyChanged -= endereco.EmpresaChanged;
        }

        public void RemoveEnderecos(IEnumerable<Endereco> enderecos)
        {
            foreach (var enderecoBO in enderecos) RemoveEndereco(enderecoBO);
        }

        /// <summary>
        /// Unlike CriaPermissao, this method does not check for duplicates, so adding the same id
        /// twice stores it twice.
        /// </summary>
        public void AdicionaUsuarioAutorizado(int idUsuario)
        {
            IdsUsuariosAutorizados.Add(idUsuario);
        }

        public void AdicionaUsuariosAutorizados(IEnumerable<int> idsUsuarios)
        {
            // Calls the single-id method for each id, so repeated ids in the input are kept.
            foreach (var idUsuario in idsUsuarios) AdicionaUsuarioAutorizado(idUsuario);
        }

        /// <summary>
        /// Copies every scalar field from the DTO through the setters, so only fields that actually
        /// change raise notifications. Id is not copied, so the object keeps its own identity. The
        /// address list is then rebuilt from the DTO.
        /// </summary>
        public void Atualiza(EmpresaDTO empresaDTO)
        {
            Ativa = empresaDTO.Ativa;
            AtividadePrincipal = empresaDTO.AtividadePrincipal;
            CnpjCpf = empresaDTO.CnpjCpf;
            CpfProdutorRural = empresaDTO.CpfProdutorRural;
            CodigoRegimeTributario = empresaDTO.CodigoRegimeTributario;
            ControlarComprasPorEmpenho = empresaDTO.ControlarComprasPorEmpenho;
            Email = empresaDTO.Email;
            IdEmpresaPrincipal = empresaDTO.IdEmpresaPrincipal;
            NaturezaTributacaoMunicipal = empresaDTO.NaturezaTributacaoMunicipal;
            IdRegimeTributacaoMunicipal = empresaDTO.IdRegimeTributacaoMunicipal;
            IncentivadorCultural = empresaDTO.IncentivadorCultural;
            IsAmbienteDeProducaoNFSe = empresaDTO.IsAmbienteDeProducaoNFSe;
            IsPossuiIncentivoFiscalMunicipio = empresaDTO.IsPossuiIncentivoFiscalMunicipio;
            Logotipo = empresaDTO.Logotipo;
            MunicipioNFSe = empresaDTO.MunicipioNFSe;
            Natureza = empresaDTO.Natureza;
            Nome = empresaDTO.Nome;
            NomeCertificadoNFe = empresaDTO.NomeCertificadoNFe;
            NumeroCertificadoCTe = empresaDTO.NumeroCertificadoCTe;
            NumeroCertificadoNFSe = empresaDTO.NumeroCertificadoNFSe;
            OptanteSimplesNacional = empresaDTO.OptanteSimplesNacional;
            RazaoSocial = empresaDTO.RazaoSocial;
            Rntrc = empresaDTO.Rntrc;
            SenhaWebServiceNFSe = empresaDTO.SenhaWebServiceNFSe;
            SerieNFServicos = empresaDTO.SerieNFServicos;
            Telefone = empresaDTO.Telefone;
            // TimeStamp is taken from the DTO, so the object carries whatever version marker the
            // caller sent.
            TimeStamp = empresaDTO.TimeStamp;
            UrlWebServiceNFSe = empresaDTO.UrlWebServiceNFSe;
            UrlWebServiceHomologacaoNFSe = empresaDTO.UrlWebServiceHomologacaoNFSe;
            NumeroGGN = empresaDTO.NumeroGGN;

            // Snapshot of the current addresses by Id, taken before they are detached. Addresses
            // sent back with a known Id reuse the same instance, so its cached Municipio and other
            // state survive. Only addresses with a positive Id are indexed. Duplicate positive Ids
            // among the current addresses make ToDictionary throw before anything is removed.
            var enderecosDictionary = Enderecos.Where(e => e.Id > 0).ToDictionary(e => e.Id);
            // A copy is enumerated because RemoveEndereco changes Enderecos. Enumerating the live
            // list while removing from it would throw InvalidOperationException.
            RemoveEnderecos(Enderecos.ToList());
            foreach (var endDTO in empresaDTO.Enderecos)
            {
                // An Id of zero or less, or a positive Id not found among the previous addresses,
                // produces a new Endereco. The DTO's Id is not copied onto that new instance.
                var end = endDTO.Id > 0 && enderecosDictionary.ContainsKey(endDTO.Id) ? enderecosDictionary[endDTO.Id] : new Endereco();
                end.Bairro = endDTO.Bairro;
                end.Cep = endDTO.Cep;
                end.Complemento = endDTO.Complemento;
                // A reused address that receives the same IdMunicipio keeps its cached
                // municipality. A different id clears the cache, and the next read loads the new
                // one.
                end.IdMunicipio = endDTO.IdMunicipio;
                end.InscricaoEstadual = endDTO.InscricaoEstadual;
                end.IsCobranca = endDTO.IsCobranca;
                end.IsCorrespondencia = endDTO.IsCorrespondencia;
                end.IsEntrega = endDTO.IsEntrega;
                end.IsFaturamento = endDTO.IsFaturamento;
                end.IsSede = endDTO.IsSede;
                end.Logradouro = endDTO.Logradouro;
                end.Numero = endDTO.Numero;
                end.Roteiro = endDTO.Roteiro;
                // Re-adding restores the subscription removed above, so each address ends with one
                // subscription. The list order follows the DTO. The municipality name, state and
                // codes carried by the DTO are not read here, because they come from IdMunicipio.
                AdicionaEndereco(end);
            }
        }

        /// <summary>
        /// Returns null when the user is already authorized, so callers must check for null.
        /// Otherwise the id is recorded first, and a repeated call for the same user then returns
        /// null.
        /// </summary>
        public PermissaoDeAcessoAEmpresaBO CriaPermissao(int idUsuario)
        {
            if (IdsUsuariosAutorizados.Contains(idUsuario)) return null;
            IdsUsuariosAutorizados.Add(idUsuario);
            // The permission carries the company's current Id and repository. If the company has
            // not been given an Id yet, the permission holds whatever Id the company currently
            // has.
            PermissaoDeAcessoAEmpresaBO permissao = new PermissaoDeAcessoAEmpresaBO
            {
                IdEmpresa = Id, IdUsuario = idUsuario, Repositorio = this.repositorio
            };
            return permissao;
        }

        /// <summary>
        /// Endereco is an address owned by a company. Its IdEmpresa and repository are set by
        /// AdicionaEndereco and then tracked through EmpresaChanged. Its municipality is fetched
        /// lazily by IdMunicipio and cached until IdMunicipio changes.
        /// </summary>
        public class Endereco : BasicBO
        {
            /// <summary>
            /// The municipio field caches the result of the repository lookup. It is reset only by
            /// the IdMunicipio setter.
            /// </summary>
            private int idMunicipio;
            private MunicipioBO municipio;
            private int idEmpresa;
            private string logradouro;
            private string numero;
            private string complemento;
            private string bairro;
            private string cep;
            private bool isCorrespondencia;
            private bool isEntrega;
            private bool isCobranca;
            private bool isFaturamento;
            private bool isSede;
            private string inscricaoEstadual;
            private string roteiro;

            // - PROPRIEDADES - à
            public int IdEmpresa
            {
                get => idEmpresa;
                set
                {
                    if (idEmpresa == value) return;
                    idEmpresa = value;
                    // Only the address's own subscribers hear this. Nothing here sends it back to
                    // the company.
                    NotifyPropertyChanged(PropertyNames.IdEmpresa);
                }
            }

            public string Logradouro
            {
                get => logradouro;
                set
                {
                    if (string.Equals(logradouro, value, StringComparison.Ordinal)) return;
                    logradouro = value;
                    // Street, number, complement and neighbourhood all feed the three composed
                    // address strings, so each of those strings is notified.
                    NotifyPropertyChanged(PropertyNames.EnderecoCompleto, PropertyNames.EnderecoComMunicipioEEstado, PropertyNames.EnderecoComMunicipioEstadoECep, PropertyNames.Logradouro);
                }
            }

            public string Numero
            {
                get => numero;
                set
                {
                    if (string.Equals(numero, value, StringComparison.Ordinal)) return;
                    numero = value;
                    NotifyPropertyChanged(PropertyNames.EnderecoCompleto, PropertyNames.EnderecoComMunicipioEEstado, PropertyNames.EnderecoComMunicipioEstadoECep, PropertyNames.Numero);
                }
            }

            public string Complemento
            {
                get => complemento;
                set
                {
                    if (string.Equals(complemento, value, StringComparison.Ordinal)) return;
                    complemento = value;
                    NotifyPropertyChanged(PropertyNames.EnderecoCompleto, PropertyNames.EnderecoComMunicipioEEstado, PropertyNames.EnderecoComMunicipioEstadoECep, PropertyNames.Complemento);
                }
            }

            public string Bairro
            {
                get => bairro;
                set
                {
                    if (string.Equals(bairro, value, StringComparison.Ordinal)) return;
                    bairro = value;
                    NotifyPropertyChanged(PropertyNames.EnderecoCompleto, PropertyNames.EnderecoComMunicipioEEstado, PropertyNames.EnderecoComMunicipioEstadoECep, PropertyNames.Bairro);
                }
            }

            public string Cep
            {
                get => cep;
                set
                {
                    if (string.Equals(cep, value, StringComparison.Ordinal)) return;
                    cep = value;
                    // The CEP appears only in EnderecoComMunicipioEstadoECep, so EnderecoCompleto
                    // and the version without the CEP are not notified.
                    NotifyPropertyChanged(PropertyNames.EnderecoComMunicipioEstadoECep, PropertyNames.Cep);
                }
            }

            public bool IsCorrespondencia
            {
                get => isCorrespondencia;
                set
                {
                    if (isCorrespondencia == value) return;
                    isCorrespondencia = value;
                    NotifyPropertyChanged(PropertyNames.IsCorrespondencia);
                }
            }

            public bool IsEntrega
            {
                get => isEntrega;
                set
                {
                    if (isEntrega == value) return;
                    isEntrega = value;
                    NotifyPropertyChanged(PropertyNames.IsEntrega);
                }
            }

            public bool IsCobranca
            {
                get => isCobranca;
                set
                {
                    if (isCobranca == value) return;
                    isCobranca = value;
                    NotifyPropertyChanged(PropertyNames.IsCobranca);
                }
            }

            public bool IsFaturamento
            {
                get => isFaturamento;
                set
                {
                    if (isFaturamento == value) return;
                    isFaturamento = value;
                    NotifyPropertyChanged(PropertyNames.IsFaturamento);
                }
            }

            public bool IsSede
            {
                get => isSede;
                set
                {
                    if (isSede == value) return;
                    isSede = value;
                    // The change is raised only on the address. The company's EnderecoDaSede and
                    // AsEmpresaDTO get no notification from it.
                    NotifyPropertyChanged(PropertyNames.IsSede);
                }
            }

            public string InscricaoEstadual
            {
                get => inscricaoEstadual;
                set
                {
                    if (string.Equals(inscricaoEstadual, value, StringComparison.Ordinal)) return;
                    inscricaoEstadual = value;
                    NotifyPropertyChanged(PropertyNames.InscricaoEstadual);
                }
            }

            public string Roteiro
            {
                get => roteiro;
                set
                {
                    if (string.Equals(roteiro, value, StringComparison.Ordinal)) return;
                    roteiro = value;
                    NotifyPropertyChanged(PropertyNames.Roteiro);
                }
            }

            public int IdMunicipio
            {
                get => idMunicipio;
                set
                {
                    if (idMunicipio == value) return;
                    idMunicipio = value;
                    // The cached municipality is cleared before the notification, so a handler that
                    // reads Municipio while reacting to this event loads the new one.
                    municipio = null;
                    NotifyPropertyChanged(PropertyNames.Municipio, PropertyNames.EnderecoComMunicipioEEstado, PropertyNames.EnderecoComMunicipioEstadoECep, PropertyNames.IdMunicipio);
                }
            }

            public MunicipioBO Municipio
            {
                get
                {
                    // The cached value is returned without contacting the repository.
                    if (municipio != null) return municipio;

                    // Without a repository there is no way to load the municipality. An address
                    // that was never added to a company, or whose company had no repository, fails
                    // here.
                    if (repositorio == null) throw new Exception("Repositório não disponível!");
                    municipio = repositorio.Municipios.ConsultaMunicipio(idMunicipio);
                    // An IdMunicipio that was never set stays 0 and is looked up as such. If the
                    // repository returns null, the read fails with the municipality id in the
                    // message.
                    if (municipio == null) throw new Exception($"Município {idMunicipio} não encontrado!");
                    // The loaded municipality gets this address's repository only if it has none.
                    // Its later lookups, such as Estado, may depend on that repository.
                    municipio.Repositorio = municipio.Repositorio ?? repositorio;
                    return municipio;
                }
            }

            public string EnderecoCompleto
            {
                get
                {
                    // Each part is added only if it is not blank after trimming, but it is
                    // appended untrimmed. For example, "Rua A", "10", a blank complement and
                    // "Centro" give "Rua A, 10 - Centro". A blank street with number "10" gives ",
                    // 10".
                    string enderecoCompleto = string.Empty;
                    if (Logradouro != null && Logradouro.Trim().Length > 0) enderecoCompleto += Logradouro;
                    if (Numero != null && Numero.Trim().Length > 0) enderecoCompleto += ", " + Numero;
                    if (Complemento != null && Complemento.Trim().Length > 0) enderecoCompleto += " - " + Complemento;
                    if (Bairro != null && Bairro.Trim().Length > 0) enderecoCompleto += " - " + Bairro;
                    return enderecoCompleto;
                }
            }

            /// <summary>
            /// Reading this property loads Municipio and can therefore throw. When EnderecoCompleto
            /// is empty, the result starts with " - ".
            /// </summary>
            public string EnderecoComMunicipioEEstado =>
                EnderecoCompleto + " - " + Municipio.Nome + " - " + Municipio.Estado.Sigla;

            /// <summary>
            /// Same composition as above, with " - " and the CEP added. A null CEP leaves the text
            /// ending in " - ".
            /// </summary>
            public string EnderecoComMunicipioEstadoECep =>
                EnderecoCompleto + " - " + Municipio.Nome + " - " + Municipio.Estado.Sigla + " - " + Cep;

            // - MÉTODOS - à
            public void EmpresaChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // The handler matches the raised property name against the literal strings "Id"
                // and "Repositorio". The company also raises names such as AsEmpresaDTO, and those
                // fall through and are ignored.
                switch (e.PropertyName)
                {
                    case "Id":
                        // The sender is cast with `as`. If any sender other than an EmpresaBO
                        // raised "Id" here, the cast would give null and reading Id would throw
                        // NullReferenceException.
                        IdEmpresa = (sender as EmpresaBO).Id;
                        break;
                    case "Repositorio":
                        // The inherited field is assigned directly, and the cached municipality is
                        // left as it is.
                        repositorio = (sender as EmpresaBO).Repositorio;
                        break;
                }
            }
        }
    }
}
