/*
 * Describes an eSocial revenue entry: code, description and an optional debit account id.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ReceitaESocialDTO
    {
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public int Id { get; set; }
        public int? IdContaDebito { get; set; }
        /// <summary>
        /// Raw bytes that nothing in this type reads.
        /// </summary>
        public byte[] TimeStamp { get; set; }
    }
}
