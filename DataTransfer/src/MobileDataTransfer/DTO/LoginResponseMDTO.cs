/*
 * Returns a SessionId and the ids of permitted features; the id list starts empty rather than
 * null.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace MobileDataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class LoginResponseMDTO
    {
        public List<int> IdsFuncionalidadesPermitidas { get; set; } = new List<int>();
        public string SessionId { get; set; }
    }
}
