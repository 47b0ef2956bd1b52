/*
 * Holds two integers, Primeiro and Ultimo, whose setters store a new value and call the inherited
 * NotifyOfPropertyChange with the property name only when the value differs.
 */
namespace DataTransfer.DTO
{
    public class IntervaloDeInteirosDTO : DTOBase
    {
        #region Fields

        private int primeiro;
        private int ultimo;

        #endregion

        #region Properties

        public int Primeiro
        {
            get => primeiro;
            
            set
            {
                // Assigning the current value again returns here, so no notification call is made;
                // Ultimo's setter follows the same rule.
                if (primeiro == value) return;
                
                primeiro = value;

                NotifyOfPropertyChange(nameof(Primeiro));
            }
        }

        public int Ultimo
        {
            get => ultimo;
            
            set
            {
                if (ultimo == value) return;
                
                ultimo = value;

                NotifyOfPropertyChange(nameof(Ultimo));
            }
        }

        #endregion
    }
}
