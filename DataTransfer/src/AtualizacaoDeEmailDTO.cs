/*
 * Carries an e-mail address together with the numeric Id it belongs to, and raises change
 * notifications through the PropertyChanged attribute.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class AtualizacaoDeEmailDTO
    {
        public string Email { get; set; }
        public int Id { get; set; }
    }
}
