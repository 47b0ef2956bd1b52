/*
 * Keeps a reference date, stored after passing through ToUtc, and two integer id lists; Copia
 * moves all three values from one instance to another, and Clona uses it to build a separate copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoRelatorioDeEstoquePorItemELocalDTO
    {
        private DateTime _DataReferencia;

        public DateTime DataReferencia
        {
            get
            {
                return _DataReferencia;
            }
            set
            {
                // The equality test runs on the incoming value before ToUtc, so assigning a value
                // equal to the stored date leaves it untouched.
                if (DateTime.Equals(_DataReferencia, value))
                    return;
                _DataReferencia = value.ToUtc();
            }
        }
        
       public List<int> IdsLocaisDeArmazenagem { get; set; }        
       public List<int> IdsTipos { get; set; }

       public static void Copia(FiltroDoRelatorioDeEstoquePorItemELocalDTO origem, FiltroDoRelatorioDeEstoquePorItemELocalDTO destino)
       {
           destino.DataReferencia = origem.DataReferencia;
           // ToList builds new lists, so edits to either instance's lists don't reach the other;
           // origem needs both lists non-null.
           destino.IdsTipos = origem.IdsTipos.ToList();
           destino.IdsLocaisDeArmazenagem = origem.IdsLocaisDeArmazenagem.ToList();
        }

       public FiltroDoRelatorioDeEstoquePorItemELocalDTO Clona()
       {
            var clone = new FiltroDoRelatorioDeEstoquePorItemELocalDTO();
            Copia(this, clone);
            return clone;
       }

    }
}
