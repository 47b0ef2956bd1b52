/*
 * Holds the raw-material discard amounts for a production order in Packing: pre-cleaning, harvest
 * and packing discard, each nullable. Each setter stores a new value and reports its property name
 * to AdicionaPropriedadeModificada only when the value differs. Atualiza fills the whole object
 * from a DTO through those setters, so only fields that really change are reported.
 */
using System.Diagnostics;

namespace Domain.Packing
{
    /// <summary>
    /// Classe de domínio de descarte de matéria prima para lote de Packing 
    /// </summary>
    public class DescarteDeMateriaPrimaPackingBO : BasicBO
    {
        /// <summary>
        /// Hidden from debugger views, so the watch window shows the property rather than both the
        /// field and the property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idOrdemDeProducao;
        public int IdOrdemDeProducao
        {
            get { return idOrdemDeProducao; }
            set
            {
                if (idOrdemDeProducao == value)
                    return;
                idOrdemDeProducao = value;
                this.AdicionaPropriedadeModificada(PropertyNames.IdOrdemDeProducao);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? descartePreLimpeza;
        public decimal? DescartePreLimpeza
        {
            get { return descartePreLimpeza; }
            set
            {
                // Lifted equality on decimal?: null equals null, but null and 0 differ. Clearing a
                // value to null, or setting it from null to 0, counts as a change and is reported.
                if (descartePreLimpeza == value)
                    return;
                descartePreLimpeza = value;
                this.AdicionaPropriedadeModificada(PropertyNames.DescartePreLimpeza);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? descarteDeColheita;
        public decimal? DescarteDeColheita
        {
            get { return descarteDeColheita; }
            set
            {
                if (descarteDeColheita == value)
                    return;
                descarteDeColheita = value;
                this.AdicionaPropriedadeModificada(PropertyNames.DescarteDeColheita);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? descarteDeEmbalamento;
        public decimal? DescarteDeEmbalamento
        {
            get { return descarteDeEmbalamento; }
            set
            {
                if (descarteDeEmbalamento == value)
                    return;
                descarteDeEmbalamento = value;
                this.AdicionaPropriedadeModificada(PropertyNames.DescarteDeEmbalamento);
            }
        }

        public void Atualiza(DataTransfer.DTO.DescarteDeMateriaPrimaPackingDTO descarteDTO)
        {
            // Id and TimeStamp are assigned through base class members. The three discard values
            // may arrive as null and stay null rather than becoming zero.
            Id = descarteDTO.Id;
            IdOrdemDeProducao = descarteDTO.IdOrdemDeProducao;
            DescartePreLimpeza = descarteDTO.DescartePreLimpeza;
            DescarteDeColheita = descarteDTO.DescarteDeColheita;
            DescarteDeEmbalamento = descarteDTO.DescarteDeEmbalamento;
            TimeStamp = descarteDTO.TimeStamp;
        }
    }
}
