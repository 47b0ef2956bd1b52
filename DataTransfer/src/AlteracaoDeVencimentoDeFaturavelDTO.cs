/*
 * Carries identifiers and a date with no change reporting; every date assigned is stamped as UTC.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class AlteracaoDeVencimentoDeFaturavelDTO
    {
        public List<IdentificadorDTO> Identificadores { get; set; }

        private DateTime _dataDeVencimento;
        public DateTime DataDeVencimento
        {
            get { return _dataDeVencimento; }
            // SpecifyKind only relabels, so a Local 09:00 is stored as 09:00 UTC and is not
            // shifted by any offset.
            set { _dataDeVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
        }
    }
}
