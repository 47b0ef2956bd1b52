using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class PrincipioAtivoDTO
    {
        /// <summary>
        /// Kept as free text, so it cannot be used in arithmetic.
        /// </summary>
        public string Concentracao { get; set; }
        public string Nome { get; set; }
    }
}
