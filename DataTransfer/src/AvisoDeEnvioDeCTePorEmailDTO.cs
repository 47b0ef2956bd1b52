/*
 * Holds an IdCTe and an Email string as plain settable properties, with no logic of its own.
 */
using System.ComponentModel;

namespace DataTransfer.DTO
{
  public class AvisoDeEnvioDeCTePorEmailDTO : INotifyPropertyChanged
  {
    public int IdCTe { get; set; }

    public string Email { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
