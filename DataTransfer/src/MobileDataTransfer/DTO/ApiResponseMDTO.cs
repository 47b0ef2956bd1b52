/*
 * Wraps an API reply: IsSucesso gives the outcome, Mensagem a text and Dados the payload as a
 * string.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace MobileDataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ApiResponseMDTO
    {
        public string Dados { get; set; }
        public bool IsSucesso { get; set; }
        public string Mensagem { get; set; }
    }
}
