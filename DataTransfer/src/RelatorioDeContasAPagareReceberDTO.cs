/*
 * Holds a flat list of Item rows with text fields, an optional date and optional amounts in local
 * and foreign currency; nothing here computes or validates.
 */
using System;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class RelatorioDeContasAPagareReceberDTO
    {
        #region Properties

        /// <summary>
        /// The backing field starts as an empty BindingList, so Itens stays non-null until a caller
        /// assigns null, and BindingList raises ListChanged events when rows are added or removed.
        /// </summary>
        public BindingList<Item> Itens
        {
            get{ return itens; }

            set{ itens = value; }
        }

        private BindingList<Item> itens = new BindingList<Item>();

        #endregion

        #region Classes

        public class Item
        {
            #region Properties

            public String Documento { get; set; }
        
            public String NumeroParcela { get; set; }
        
            public String NomeEmpresa { get; set; }
            
            public String NomeFornecedor { get; set; }

            public String Observacao { get; set; }
                
            /// <summary>
            /// Dates and amounts are nullable, so a row can leave any of them unset.
            /// </summary>
            public Nullable<DateTime> DataVencimento { get; set; }
        
            public Nullable<Decimal> ValorPagar { get; set; }

            public Nullable<Decimal> ValorReceber { get; set; }

            public String NomeDaMoeda { get; set; }

            public Nullable<Decimal> ValorPagarEmMoedaEstrangeira { get; set; }

            public Nullable<Decimal> ValorReceberEmMoedaEstrangeira { get; set; }

            public Boolean IsSaldo { get; set; }

            #endregion
        }

        #endregion
    }
}
