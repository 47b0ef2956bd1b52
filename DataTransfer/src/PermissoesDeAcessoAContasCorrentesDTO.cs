/*
 * Lists, for one user id, a set of ContaCorrente rows. Each row pairs an IsAcessoPermitido flag
 * and a nullable IdPermissao with the account's id, holder name and name. Neither the outer class
 * nor the row holds any logic.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class PermissoesDeAcessoAContasCorrentesDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int IdUsuario { get; set; }
        public List<ContaCorrente> ContasCorrentes { get; set; }
        public class ContaCorrente : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public bool IsAcessoPermitido { get; set; }
            /// <summary>
            /// Null allows a row with no permission id. This id and IsAcessoPermitido are separate
            /// properties, and nothing here keeps them in step.
            /// </summary>
            public int? IdPermissao { get; set; }
            public int IdContaCorrente { get; set; }
            public string NomeDoTitular { get; set; }
            public string Nome { get; set; }
        }
    }
}
