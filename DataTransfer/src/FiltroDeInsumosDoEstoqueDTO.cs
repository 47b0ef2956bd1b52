/*
 * A storage location id and a flag for items without balance, with no Fody change notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace DataTransfer.DTO {
    public class FiltroDeInsumosDoEstoqueDTO {
        public int IdLocalDeArmazenagem { get; set; }
        public bool IsConsiderarItensSemSaldo { get; set; }
    }
}
