/*
 * Holds an accountant's registration and address record as a change-tracked business object whose
 * setters store a value and report its property name through AtualizaPropriedade only when the
 * value actually differs. The municipality is not stored as data. Municipio loads it on first read
 * from the shared repositorio by idMunicipio and caches it, and IdMunicipio drops that cache
 * whenever the id changes. Atualiza copies a ContabilistaDTO through those same setters, so only
 * fields that differ from the current state produce notices.
 */
using System;

namespace Domain.IRPF
{
    public class ContabilistaBO : BasicBO
    {
        private string nome;

        private string cpf;

        private string crc;

        private string cnpj;

        private string cep;

        private string logradouro;

        private string numeroDoImovel;

        private string complementoDoEndereco;

        private string bairro;

        private string telefone;

        private string fax;

        private string email;

        private int idMunicipio;

        private Domain.Financeiro.MunicipioBO municipio;
        private bool ativo;

        /// <summary>
        /// Every string setter compares with ordinal equality, so a case-only change such as "ana"
        /// to "Ana", or null to "", is stored and reported, while assigning the same text again
        /// does nothing.
        /// </summary>
        public string Nome { get { return this.nome; } set { if (!string.Equals(this.nome, value, StringComparison.Ordinal)) { this.nome = value; this.AtualizaPropriedade(PropertyNames.Nome); } } }
        public string Cpf { get { return this.cpf; } set { if (!string.Equals(this.cpf, value, StringComparison.Ordinal)) { this.cpf = value; this.AtualizaPropriedade(PropertyNames.Cpf); } } }
        public string Crc { get { return this.crc; } set { if (!string.Equals(this.crc, value, StringComparison.Ordinal)) { this.crc = value; this.AtualizaPropriedade(PropertyNames.Crc); } } }
        public string Cnpj { get { return this.cnpj; } set { if (!string.Equals(this.cnpj, value, StringComparison.Ordinal)) { this.cnpj = value; this.AtualizaPropriedade(PropertyNames.Cnpj); } } }
        public string Cep { get { return this.cep; } set { if (!string.Equals(this.cep, value, StringComparison.Ordinal)) { this.cep = value; this.AtualizaPropriedade(PropertyNames.Cep); } } }
        public string Logradouro { get { return this.logradouro; } set { if (!string.Equals(this.logradouro, value, StringComparison.Ordinal)) { this.logradouro = value; this.AtualizaPropriedade(PropertyNames.Logradouro); } } }
        public string NumeroDoImovel { get { return this.numeroDoImovel; } set { if (!string.Equals(this.numeroDoImovel, value, StringComparison.Ordinal)) { this.numeroDoImovel = value; this.AtualizaPropriedade(PropertyNames.NumeroDoImovel); } } }
        public string ComplementoDoEndereco { get { return this.complementoDoEndereco; } set { if (!string.Equals(this.complementoDoEndereco, value, StringComparison.Ordinal)) { this.complementoDoEndereco = value; this.AtualizaPropriedade(PropertyNames.ComplementoDoEndereco); } } }
        public string Bairro { get { return this.bairro; } set { if (!string.Equals(this.bairro, value, StringComparison.Ordinal)) { this.bairro = value; this.AtualizaPropriedade(PropertyNames.Bairro); } } }
        public string Telefone { get { return this.telefone; } set { if (!string.Equals(this.telefone, value, StringComparison.Ordinal)) { this.telefone = value; this.AtualizaPropriedade(PropertyNames.Telefone); } } }
        public string Fax { get { return this.fax; } set { if (!string.Equals(this.fax, value, StringComparison.Ordinal)) { this.fax = value; this.AtualizaPropriedade(PropertyNames.Fax); } } }
        public string Email { get { return this.email; } set { if (!string.Equals(this.email, value, StringComparison.Ordinal)) { this.email = value; this.AtualizaPropriedade(PropertyNames.Email); } } }

        /// <summary>
        /// Changing the id also reports Municipio, because the municipality read through that
        /// property depends on it; setting the same id keeps the cache and sends no notice.
        /// </summary>
        public int IdMunicipio
        {
            get { return this.idMunicipio; }
            set
            {
                if (this.idMunicipio != value)
                {
                    // Cleared before the store: PropertyChanged.Fody raises the notices right after it.
                    this.municipio = null;
                    this.idMunicipio = value;
                    // By now the new id is stored and the cache is empty, so a listener that reads
                    // Municipio in response to either notice triggers a fresh lookup for the new
                    // id.
                    this.AtualizaPropriedade(PropertyNames.Municipio);
                    this.AtualizaPropriedade(PropertyNames.IdMunicipio);
                }
            }
        }

        public bool Ativo { get { return this.ativo; } set { if (this.ativo != value) { this.ativo = value; this.AtualizaPropriedade(PropertyNames.Ativo); } } }

        /// <summary>
        /// Read-only and lazily loaded: the first read, or the first after an id change, queries
        /// repositorio.Municipios with the current idMunicipio and caches the result, and later
        /// reads return the cached object without touching the repository.
        /// </summary>
        public Financeiro.MunicipioBO Municipio
        {
            get
            {
                if (this.municipio != null)
                    return this.municipio;

                this.municipio = this.repositorio.Municipios.ConsultaMunicipio(this.idMunicipio);
                // A failed lookup throws instead of returning null, and the cache stays null, so
                // every later read retries the query until the id resolves.
                if (this.municipio == null)
                    throw new Exception($"Município {this.idMunicipio} não encontrado!");
                // A loaded municipality keeps any repository it already carries; only when it has
                // none does it share this object's repositorio.
                this.municipio.Repositorio = this.municipio.Repositorio ?? this.repositorio;

                return this.municipio;
            }
        }

        /// <summary>
        /// Copies each DTO field through its property setter, so unchanged values raise nothing,
        /// and IdMunicipio invalidates the cached municipality only when the id differs; a null DTO
        /// fails on the first line before any field is written.
        /// </summary>
        public void Atualiza(DataTransfer.DTO.ContabilistaDTO contabilistaDTO)
        {
            this.Ativo = contabilistaDTO.Ativo;
            this.Bairro = contabilistaDTO.Bairro;
            this.Cep = contabilistaDTO.Cep;
            this.Cnpj = contabilistaDTO.Cnpj;
            this.ComplementoDoEndereco = contabilistaDTO.ComplementoDoEndereco;
            this.Cpf = contabilistaDTO.Cpf;
            this.Crc = contabilistaDTO.Crc;
            this.Email = contabilistaDTO.Email;
            this.Fax = contabilistaDTO.Fax;
            this.IdMunicipio = contabilistaDTO.IdMunicipio;
            this.Logradouro = contabilistaDTO.Logradouro;
            this.Nome = contabilistaDTO.Nome;
            this.NumeroDoImovel = contabilistaDTO.NumeroDoImovel;
            this.Telefone = contabilistaDTO.Telefone;
            this.TimeStamp = contabilistaDTO.TimeStamp;
        }
    }
}
