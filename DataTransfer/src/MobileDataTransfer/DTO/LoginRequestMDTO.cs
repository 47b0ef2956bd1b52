/*
 * Carries one login as plain strings: UserName, Password, DatabaseName and DeviceName.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace MobileDataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class LoginRequestMDTO
    {
        public string DatabaseName { get; set; }
        public string DeviceName { get; set; }
        public string Password { get; set; }
        public string UserName { get; set; }
    }
}
