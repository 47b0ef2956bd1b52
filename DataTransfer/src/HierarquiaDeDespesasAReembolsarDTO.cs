/*
 * Holds a two-level tree: a list of companies, each carrying its own list of clients with id and
 * name.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class HierarquiaDeDespesasAReembolsarDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Empresa> empresas;

        /// <summary>
        /// Only replacing the Empresas list notifies; edits inside a company or its Clientes list
        /// raise nothing.
        /// </summary>
        public List<Empresa> Empresas { get => empresas; set { if (Equals(empresas, value)) return; empresas = value; NotifyPropertyChanged(nameof(Empresas)); } }

        public class Empresa
        {
            public int Id { get; set; }

            public string Nome { get; set; }

            public List<Cliente> Clientes { get; set; }
        }

        public class Cliente
        {
            public int Id { get; set; }

            public string Nome { get; set; }
        }
    }
}
