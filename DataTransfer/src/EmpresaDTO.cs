/*
 * Holds one company record and its addresses, with derived text and flags for display and tax
 * checks. Setting Natureza keeps IsFisica and IsJuridica in step with it. Copia merges one record
 * into another and matches addresses by Id: a destination address whose Id is also in the source
 * is kept as the same object and overwritten, and a source address with a new Id is added as a
 * clone. Clona and Endereco.Clona build on the Copia methods, so a field added to a class must
 * also be added to its Copia.
 */
using Constants.VO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataTransfer.DTO
{
    public class EmpresaDTO : INotifyPropertyChanged
    {
        private string natureza;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }
        public string Nome { get; set; }
        public string Natureza
        {
            get { return natureza; }
            set
            {
                // The flags are only recomputed when the text really changes, compared
                // case-sensitively. If it is unchanged, IsFisica and IsJuridica keep whatever was
                // assigned to them directly.
                if (!string.Equals(natureza, value, StringComparison.Ordinal))
                {
                    natureza = value;

                    // Only the exact uppercase values count. For example, "FISICA" gives IsFisica
                    // true and IsJuridica false, while "fisica" or null leaves both false.
                    IsFisica = natureza == "FISICA";
                    IsJuridica = natureza == "JURIDICA";
                }
            }
        }

        public string CnpjCpf { get; set; }
        public string CpfProdutorRural { get; set; }
        public bool Ativa { get; set; }
        public string RazaoSocial { get; set; }
        public byte[] Logotipo { get; set; }
        public string SerieNFServicos { get; set; }
        public string MunicipioNFSe { get; set; }
        public string OptanteSimplesNacional { get; set; }
        public int? NaturezaTributacaoMunicipal { get; set; }
        public int? IdRegimeTributacaoMunicipal { get; set; }
        public string IncentivadorCultural { get; set; }
        public string NumeroCertificadoNFSe { get; set; }
        public string NomeCertificadoNFe { get; set; }
        public int CodigoRegimeTributario { get; set; }
        public string AtividadePrincipal { get; set; }
        public string Telefone { get; set; }
        public string Email { get; set; }
        public bool IsFisica { get; set; }
        public bool IsJuridica { get; set; }
        public string SiglaDoEstado { get; set; }
        public bool ControlarComprasPorEmpenho { get; set; }
        public int? IdEmpresaPrincipal { get; set; }
        public string UrlWebServiceNFSe { get; set; }
        public string UrlWebServiceHomologacaoNFSe { get; set; }
        public bool IsAmbienteDeProducaoNFSe { get; set; }
        public string SenhaWebServiceNFSe { get; set; }
        public bool IsPossuiIncentivoFiscalMunicipio { get; set; }
        public string NumeroCertificadoCTe { get; set; }
        public string Rntrc { get; set; }
        public string NumeroGGN { get; set; }
        public List<Endereco> Enderecos { get; set; }

        public bool IsChecked { get; set; }

        /// <summary>
        /// The "#00" format pads Id to at least two digits: Nome "Loja" with Id 7 gives "Loja -
        /// 07", and Id 123 gives "Loja - 123".
        /// </summary>
        public string Caption => string.Format("{0} - {1:#00}", Nome, Id);

        public string Situacao
        {
            get => Ativa ? "ATIVA" : "INATIVA";
            // Any value other than the exact "ATIVA", including "ativa" or null, sets Ativa to
            // false.
            set
            {
                Ativa = value == "ATIVA";
            }
        }

        public string CnpjCpfComRotulo
        {
            get
            {
                if (string.IsNullOrEmpty(CnpjCpf)) return string.Empty;
                // The label falls back to "CNPJ" whenever IsFisica is false, even if IsJuridica is
                // also false.
                string rotulo = IsFisica ? "CPF" : "CNPJ";
                return rotulo + " " + CnpjCpf;
            }
        }

        /// <summary>
        /// Strips only '.', '/' and '-', so "12.345.678/0001-90" becomes "12345678000190". Spaces
        /// and other characters stay, and a null CnpjCpf gives null.
        /// </summary>
        public string CnpjApenasNumeros => CnpjCpf?.Replace(".", "").Replace("/", "").Replace("-", "");

        /// <summary>
        /// Returns the first address flagged IsSede, or null if there is none. It throws if
        /// Enderecos is null.
        /// </summary>
        public Endereco EnderecoDaSede => Enderecos.Where(endereco => endereco.IsSede).FirstOrDefault();

        /// <summary>
        /// Null parts are joined as empty text, so a missing RazaoSocial gives " - Nome".
        /// </summary>
        public string RazaoSocialENomeFantasia => RazaoSocial + " - " + Nome;

        public bool IsPossuiCertificadoNFe => !string.IsNullOrEmpty(NomeCertificadoNFe);

        public bool IsRegimeTributarioNormal
        {
            get => CodigoRegimeTributario == RegimeTributarioVO.RegimeNormal.Codigo;
        }

        public bool IsRegimeTributarioSimplesNacional
        {
            get => CodigoRegimeTributario == RegimeTributarioVO.SimplesNacional.Codigo || CodigoRegimeTributario == RegimeTributarioVO.SimplesNacionalComExcecao.Codigo;
        }

        public bool IsOptanteSimplesNacional
        {
            // Only the exact text "Sim" counts, compared case-sensitively. Null, "sim" and any
            // other value give false.
            get => OptanteSimplesNacional == null ? false : OptanteSimplesNacional == "Sim";
        }

        /// <summary>
        /// Copies the scalar fields by assignment, so the byte arrays Logotipo and TimeStamp end up
        /// shared between the two records. Both Enderecos lists must be non-null.
        /// </summary>
        public static void Copia(EmpresaDTO origem, EmpresaDTO destino)
        {
            destino.Ativa = origem.Ativa;
            destino.AtividadePrincipal = origem.AtividadePrincipal;
            destino.CnpjCpf = origem.CnpjCpf;
            destino.CpfProdutorRural = origem.CpfProdutorRural;
            destino.ControlarComprasPorEmpenho = origem.ControlarComprasPorEmpenho;
            destino.Email = origem.Email;
            destino.Id = origem.Id;
            destino.IdEmpresaPrincipal = origem.IdEmpresaPrincipal;
            destino.NaturezaTributacaoMunicipal = origem.NaturezaTributacaoMunicipal;
            destino.IdRegimeTributacaoMunicipal = origem.IdRegimeTributacaoMunicipal;
            destino.IncentivadorCultural = origem.IncentivadorCultural;
            destino.IsAmbienteDeProducaoNFSe = origem.IsAmbienteDeProducaoNFSe;
            destino.IsChecked = origem.IsChecked;
            destino.IsFisica = origem.IsFisica;
            destino.IsJuridica = origem.IsJuridica;
            destino.IsPossuiIncentivoFiscalMunicipio = origem.IsPossuiIncentivoFiscalMunicipio;
            destino.Logotipo = origem.Logotipo;
            destino.MunicipioNFSe = origem.MunicipioNFSe;
            // This assignment runs after IsFisica and IsJuridica are copied. If the destination's
            // Natureza differs from the source's, the setter overwrites those two copied flags
            // with values derived from the text. If it is equal, the copied flags stay.
            destino.Natureza = origem.natureza;
            destino.Nome = origem.Nome;
            destino.NomeCertificadoNFe = origem.NomeCertificadoNFe;
            destino.NumeroCertificadoCTe = origem.NumeroCertificadoCTe;
            destino.NumeroCertificadoNFSe = origem.NumeroCertificadoNFSe;
            destino.OptanteSimplesNacional = origem.OptanteSimplesNacional;
            destino.RazaoSocial = origem.RazaoSocial;
            destino.Rntrc = origem.Rntrc;
            destino.CodigoRegimeTributario = origem.CodigoRegimeTributario;
            destino.SenhaWebServiceNFSe = origem.SenhaWebServiceNFSe;
            destino.SerieNFServicos = origem.SerieNFServicos;
            destino.SiglaDoEstado = origem.SiglaDoEstado;
            // This assigns Ativa a second time from "ATIVA" or "INATIVA", which gives the same
            // value as the copy of Ativa above.
            destino.Situacao = origem.Situacao;
            destino.Telefone = origem.Telefone;
            destino.TimeStamp = origem.TimeStamp;
            destino.UrlWebServiceNFSe = origem.UrlWebServiceNFSe;
            destino.UrlWebServiceHomologacaoNFSe = origem.UrlWebServiceHomologacaoNFSe;
            destino.NumeroGGN = origem.NumeroGGN;

            // The destination's current addresses are indexed by Id before the list is cleared, so
            // they can be reused. ToDictionary throws if two of them share an Id.
            var enderecosExistentes = destino.Enderecos.ToDictionary(e => e.Id);
            // After the clear, the list is rebuilt in the source's order. Destination addresses
            // whose Id does not appear in the source are dropped.
            destino.Enderecos.Clear();
            foreach(var enderecoOrigem in origem.Enderecos)
            {
                if (!enderecosExistentes.ContainsKey(enderecoOrigem.Id))
                {
                    // An address new to the destination is added as a clone, so the two records
                    // do not share that Endereco object afterwards; edits through one do not show
                    // in the other.
                    destino.Enderecos.Add(enderecoOrigem.Clona());
                }
                else
                {
                    // The destination's own object is reused, so anything holding a reference to
                    // it sees the updated values instead of a replacement object.
                    var enderecoDestino = enderecosExistentes[enderecoOrigem.Id];
                    destino.Enderecos.Add(enderecoDestino);
                    // This uses the address's Copia, which also copies Id. That keeps the object
                    // matched to the same source Id on a later Copia.
                    EmpresaDTO.Endereco.Copia(enderecoOrigem, enderecoDestino);
                }
            }
        }

        public EmpresaDTO Clona()
        {
            // Copia needs a non-null destination list, so the clone starts with an empty one;
            // every source address then becomes new to it and is added as a clone.
            var destino = new EmpresaDTO() { Enderecos = new List<Endereco>() };
            Copia(this, destino);

            return destino;
        }

        /// <summary>
        /// Holds one company address. Its composed strings are built from the separate fields on
        /// each read and are never stored.
        /// </summary>
        public class Endereco : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get; set; }
            public byte[] TimeStamp { get; set; }
            public int IdEmpresa { get; set; }
            public string Logradouro { get; set; }
            public string Numero { get; set; }
            public string Complemento { get; set; }
            public string Bairro { get; set; }
            public string Cep { get; set; }
            public bool IsCorrespondencia { get; set; }
            public bool IsEntrega { get; set; }
            public bool IsCobranca { get; set; }
            public bool IsFaturamento { get; set; }
            public string InscricaoEstadual { get; set; }
            public string Roteiro { get; set; }
            public bool IsSede { get; set; }
            public int IdMunicipio { get; set; }
            public string NomeDoMunicipio { get; set; }
            public string SiglaDoEstado { get; set; }
            public string CodigoIbgeDoMunicipio { get; set; }
            public string CodigoTomDoMunicipio { get; set; }
            public string NomeDoMunicipioESiglaDoEstado { get; set; }

            public string EnderecoCompleto
            {
                get
                {
                    string resultado = string.Empty;

                    // Parts that are null or only whitespace are skipped, but a kept part is
                    // appended untrimmed. For example, Logradouro "Rua A", Numero "10" and Bairro
                    // "Centro" give "Rua A, 10 - Centro". With only Numero "10", the result starts
                    // with its separator as ", 10".
                    if (Logradouro != null && Logradouro.Trim().Length > 0)
                        resultado += Logradouro;

                    if (Numero != null && Numero.Trim().Length > 0)
                        resultado += ", " + Numero;

                    if (Complemento != null && Complemento.Trim().Length > 0)
                        resultado += " - " + Complemento;

                    if (Bairro != null && Bairro.Trim().Length > 0)
                        resultado += " - " + Bairro;

                    return resultado;
                }
            }

            public string EnderecoComMunicipioEEstado
            {
                // The separator is always added, so an empty address yields text starting with " -
                // ".
                get => EnderecoCompleto + " - " + NomeDoMunicipioESiglaDoEstado;
            }

            public string EnderecoComMunicipioEstadoECep
            {
                // A null Cep or municipality text is joined as empty, so the trailing " - "
                // separators remain even when those fields are empty.
                get => EnderecoCompleto + " - " + NomeDoMunicipioESiglaDoEstado + " - " + Cep;
            }

            /// <summary>
            /// Like CnpjApenasNumeros, this removes only '.', '/' and '-', and returns null when
            /// InscricaoEstadual is null.
            /// </summary>
            public string InscricaoEstadualApenasNumeros => InscricaoEstadual?.Replace(".", "").Replace("/", "").Replace("-", "");

            /// <summary>
            /// Assigns each field directly. TimeStamp is a byte array, so both addresses share the
            /// same array afterwards.
            /// </summary>
            public static void Copia( EmpresaDTO.Endereco origem, EmpresaDTO.Endereco destino)
            {
                destino.Bairro = origem.Bairro;
                destino.Cep = origem.Cep;
                destino.CodigoIbgeDoMunicipio = origem.CodigoIbgeDoMunicipio;
                destino.CodigoTomDoMunicipio = origem.CodigoTomDoMunicipio;
                destino.Complemento = origem.Complemento;
                destino.Id = origem.Id;
                destino.IdEmpresa = origem.IdEmpresa;
                destino.IdMunicipio = origem.IdMunicipio;
                destino.InscricaoEstadual = origem.InscricaoEstadual;
                destino.IsCobranca = origem.IsCobranca;
                destino.IsCorrespondencia = origem.IsCorrespondencia;
                destino.IsEntrega = origem.IsEntrega;
                destino.IsFaturamento = origem.IsFaturamento;
                destino.IsSede = origem.IsSede;
                destino.Logradouro = origem.Logradouro;
                destino.NomeDoMunicipio = origem.NomeDoMunicipio;
                destino.NomeDoMunicipioESiglaDoEstado = origem.NomeDoMunicipioESiglaDoEstado;
                destino.Numero = origem.Numero;
                destino.Roteiro = origem.Roteiro;
                destino.SiglaDoEstado = origem.SiglaDoEstado;
                destino.TimeStamp = origem.TimeStamp;
            }

            /// <summary>
            /// Returns a new object with the same field values, Id included, so a clone still
            /// matches its source by Id in EmpresaDTO.Copia.
            /// </summary>
            public Endereco Clona()
            {
                var destino = new Endereco();
                Copia(this, destino);

                return destino;
            }
        }
    }
}
