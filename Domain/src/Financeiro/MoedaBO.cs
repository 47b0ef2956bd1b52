/*
 * Represents a currency with a name and a symbol; each setter returns early when the value is
 * unchanged and raises a property notification otherwise. The latest value of the currency is
 * loaded from the repository on first read and kept. Atualiza copies a DTO into the object through
 * these setters, so only the fields that actually change send notifications.
 */
using DataTransfer.DTO;

namespace Domain.Financeiro
{
    public class MoedaBO : BasicBO
    {
        private ValorDeMoedaBO ultimoValor;
        private string nome;
        private string simbolo;

        public string Nome
        {
            get { return nome; }
            set
            {
                if (nome == value) return;
                nome = value;
                NotifyPropertyChanged(PropertyNames.Nome);
            }
        }

        public string Simbolo
        {
            get { return simbolo; }
            set
            {
                if (simbolo == value) return;
                simbolo = value;
                NotifyPropertyChanged(PropertyNames.Simbolo);
            }
        }

        public ValorDeMoedaBO UltimoValor
        {
            get
            {
                if (ultimoValor != null)
                    return ultimoValor;

                // Only a non-null result is kept, so while the currency has no stored value the
                // query runs again on every read. A loaded value takes this object's repositorio
                // only when it has none of its own.
                ultimoValor = repositorio.ValoresDeMoedas.ConsultaUltimoValor(Id);
                if (ultimoValor != null)
                    ultimoValor.Repositorio = ultimoValor.Repositorio ?? repositorio;
                return ultimoValor;
            }
        }

        public void Atualiza(MoedaDTO moedaDTO)
        {
            Nome = moedaDTO.Nome;
            Simbolo = moedaDTO.Simbolo;
            TimeStamp = moedaDTO.TimeStamp;
        }
    }
}
