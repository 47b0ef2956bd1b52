/*
 * An empty filter class that holds no criteria at all.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDasRegrasDeManutencaoDTO
    {
    }
}
