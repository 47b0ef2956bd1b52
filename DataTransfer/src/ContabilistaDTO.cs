using System.Diagnostics;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Contém os dados de um registro da entidade <see cref="DataAccessLayer.DAO.Contabilista"/>.
    /// </summary>
    public class ContabilistaDTO : DTOBase
    {

        #region Campos
    
        /// <summary>
        ///// Valor do campo Id
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        /// <summary>
        ///// Valor do campo TimeStamp
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;

        /// <summary>
        ///// Valor do campo Nome
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;

        /// <summary>
        ///// Valor do campo Cpf
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string cpf;

        /// <summary>
        ///// Valor do campo Crc
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string crc;

        /// <summary>
        ///// Valor do campo Cnpj
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string cnpj;

        /// <summary>
        ///// Valor do campo Cep
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string cep;

        /// <summary>
        ///// Valor do campo Logradouro
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string logradouro;

        /// <summary>
        ///// Valor do campo NumeroDoImovel
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDoImovel;

        /// <summary>
        ///// Valor do campo ComplementoDoEndereco
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string complementoDoEndereco;

        /// <summary>
        ///// Valor do campo Bairro
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string bairro;

        /// <summary>
        ///// Valor do campo Telefone
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string telefone;

        /// <summary>
        ///// Valor do campo Fax
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string fax;

        /// <summary>
        ///// Valor do campo Email
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string email;

        /// <summary>
        ///// Valor do campo IdMunicipio
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idMunicipio;

        /// <summary>
        ///// Valor do campo Ativo
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool ativo;

        /// <summary>
        ///// Valor da propriedade NomeDoMunicipio
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoMunicipio;

        /// <summary>
        ///// Valor da propriedade SiglaDoEstado
        ///// <summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string siglaDoEstado;

        #endregion
    
        #region Propriedades
    
        /// <summary>
        /// Obtém ou define o valor do campo Id
        /// </summary>
        public int Id
        {
            // Setting the value it already holds raises no notification; any other value,
            // including zero, raises PropertyNames.Id.
            get { return this.id; }
            set
            {
                if (this.id == value)
                    return;
                this.id = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.Id);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo TimeStamp
        /// </summary>
        public byte[] TimeStamp
        {
            // Returns the stored array itself, so a caller who changes its bytes changes this
            // object's value without any notification.
            get { return this.timeStamp; }
            set
            {
                // object.Equals on arrays compares references, not contents. A new array with the
                // same bytes still counts as a change and raises a notification; only the same
                // array instance, or null replacing null, is skipped.
                if (object.Equals(this.timeStamp, value))
                    return;
                // The caller's array is kept, not copied, so later edits to it by the caller show
                // up here unannounced.
                this.timeStamp = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.TimeStamp);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo Nome
        /// </summary>
        public string Nome
        {
            get { return this.nome; }
            set
            {
                // Ordinal comparison: a change in letter case alone counts as a change and is
                // announced. Null and the empty string are treated as different, so moving between
                // them also raises a notification.
                if (string.Equals(this.nome, value, System.StringComparison.Ordinal))
                    return;
                this.nome = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.Nome);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo Cpf
        /// </summary>
        public string Cpf
        {
            get { return this.cpf; }
            set
            {
                // Same rule as Nome: ordinal comparison, case-sensitive, and null differs from the
                // empty string.
                if (string.Equals(this.cpf, value, System.StringComparison.Ordinal))
                    return;
                this.cpf = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.Cpf);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo Crc
        /// </summary>
        public string Crc
        {
            get { return this.crc; }
            set
            {
                if (string.Equals(this.crc, value, System.StringComparison.Ordinal))
                    return;
                this.crc = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.Crc);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo Cnpj
        /// </summary>
        public string Cnpj
        {
            get { return this.cnpj; }
            set
            {
                if (string.Equals(this.cnpj, value, System.StringComparison.Ordinal))
                    return;
                this.cnpj = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.Cnpj);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo Cep
        /// </summary>
        public string Cep
        {
            get { return this.cep; }
            set
            {
                if (string.Equals(this.cep, value, System.StringComparison.Ordinal))
                    return;
                this.cep = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.Cep);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo Logradouro
        /// </summary>
        public string Logradouro
        {
            get { return this.logradouro; }
            set
            {
                if (string.Equals(this.logradouro, value, System.StringComparison.Ordinal))
                    return;
                this.logradouro = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.Logradouro);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo NumeroDoImovel
        /// </summary>
        public string NumeroDoImovel
        {
            get { return this.numeroDoImovel; }
            set
            {
                if (string.Equals(this.numeroDoImovel, value, System.StringComparison.Ordinal))
                    return;
                this.numeroDoImovel = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.NumeroDoImovel);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo ComplementoDoEndereco
        /// </summary>
        public string ComplementoDoEndereco
        {
            get { return this.complementoDoEndereco; }
            set
            {
                if (string.Equals(this.complementoDoEndereco, value, System.StringComparison.Ordinal))
                    return;
                this.complementoDoEndereco = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.ComplementoDoEndereco);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo Bairro
        /// </summary>
        public string Bairro
        {
            get { return this.bairro; }
            set
            {
                if (string.Equals(this.bairro, value, System.StringComparison.Ordinal))
                    return;
                this.bairro = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.Bairro);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo Telefone
        /// </summary>
        public string Telefone
        {
            get { return this.telefone; }
            set
            {
                if (string.Equals(this.telefone, value, System.StringComparison.Ordinal))
                    return;
                this.telefone = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.Telefone);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo Fax
        /// </summary>
        public string Fax
        {
            get { return this.fax; }
            set
            {
                if (string.Equals(this.fax, value, System.StringComparison.Ordinal))
                    return;
                this.fax = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.Fax);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo Email
        /// </summary>
        public string Email
        {
            get { return this.email; }
            set
            {
                if (string.Equals(this.email, value, System.StringComparison.Ordinal))
                    return;
                this.email = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.Email);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo IdMunicipio
        /// </summary>
        public int IdMunicipio
        {
            get { return this.idMunicipio; }
            set
            {
                // A repeated value is ignored; only a different id raises
                // PropertyNames.IdMunicipio.
                if (this.idMunicipio == value)
                    return;
                this.idMunicipio = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.IdMunicipio);
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo Ativo
        /// </summary>
        public bool Ativo
        {
            get { return this.ativo; }
            set
            {
                // Notifies only when the flag actually flips, so assigning the same state twice
                // raises one notification at most.
                if (this.ativo == value)
                    return;
                this.ativo = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.Ativo);
            }
        }

        /// <summary>
        /// Obtém ou define o valor da propriedade NomeDoMunicipio
        /// </summary>
        public string NomeDoMunicipio
        {
            get { return this.nomeDoMunicipio; }
            set
            {
                // Same ordinal, case-sensitive rule as the other text fields, with null and the
                // empty string counted as different.
                if (string.Equals(this.nomeDoMunicipio, value, System.StringComparison.Ordinal))
                    return;
                this.nomeDoMunicipio = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.NomeDoMunicipio);
            }
        }

        /// <summary>
        /// Obtém ou define o valor da propriedade SiglaDoEstado
        /// </summary>
        public string SiglaDoEstado
        {
            get { return this.siglaDoEstado; }
            set
            {
                // Same ordinal rule: for example, assigning a value that differs from the stored
                // one only in letter case still raises a notification.
                if (string.Equals(this.siglaDoEstado, value, System.StringComparison.Ordinal))
                    return;
                this.siglaDoEstado = value;
                this.NotificaAlteracaoDePropriedade(PropertyNames.SiglaDoEstado);
            }
        }

        #endregion
    
        #region Métodos

        /// <summary>
        /// Copia os dados de um objeto do tipo <see cref="DataTransfer.DTO.ContabilistaDTO"/> para outro.
        /// </summary>
        /// <param name="origem">O objeto a partir do qual os dados devem ser copiados.</param>
        /// <param name="destino">O objeto no qual os dados devem ser copiados.</param>
        public static void Copia(ContabilistaDTO origem, ContabilistaDTO destino)
        {
            // Assigning through the properties rather than the fields means destino raises one
            // notification for each property whose value really differs, and none for those
            // already equal. Both arguments must be non-null. A failure partway leaves destino
            // partly updated.
            destino.Ativo = origem.Ativo;
            destino.Bairro = origem.Bairro;
            destino.Cep = origem.Cep;
            destino.Cnpj = origem.Cnpj;
            destino.ComplementoDoEndereco = origem.ComplementoDoEndereco;
            destino.Cpf = origem.Cpf;
            destino.Crc = origem.Crc;
            destino.Email = origem.Email;
            destino.Fax = origem.Fax;
            // Id is copied like any other value, so destino takes on the identity of origem's
            // record as well as its data.
            destino.Id = origem.Id;
            destino.IdMunicipio = origem.IdMunicipio;
            destino.Logradouro = origem.Logradouro;
            destino.Nome = origem.Nome;
            destino.NomeDoMunicipio = origem.NomeDoMunicipio;
            destino.NumeroDoImovel = origem.NumeroDoImovel;
            destino.SiglaDoEstado = origem.SiglaDoEstado;
            destino.Telefone = origem.Telefone;
            // The array reference is shared, not duplicated, so both objects then hold the same
            // timestamp array, and changing its bytes through either one affects both. Because
            // comparison is by reference, this assignment is announced whenever the two objects
            // held different array instances, even if their bytes were identical.
            destino.TimeStamp = origem.TimeStamp;
        }

        #endregion
    }
}
