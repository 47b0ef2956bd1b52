namespace DataTransfer.DTO
{
    /// <summary>
    /// 
    /// </summary>
    public class CacheInfoDTO
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Nome { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public long Versao { get; set; }

        /// <summary>
        /// Creates a new <see cref="T:System.Object" /> that is a copy of the current instance.
        /// </summary>
        /// <returns>A new <see cref="T:System.Object" /> that is a copy of this instance.</returns>
        public CacheInfoDTO Clone()
        {
            // Both members are a string and a long, so this member-wise copy is independent of the
            // source: strings are immutable, and changing Versao on the clone never affects the
            // original.
            return new CacheInfoDTO
            {
                Nome = this.Nome,
                Versao = this.Versao
            };
        }
    }
}
