/*
 * Holds a budget's id, number, version, title and formatted year, with Fody weaving
 * PropertyChanged notification into its setters.
 */
using PropertyChanged;

namespace DataTransfer.Proxy
{
  [AddINotifyPropertyChangedInterface]
  public class BudgetProxy
  {
    public int Id { get; set; }

    public int Numero { get; set; }

    public int Versao { get; set; }

    public string Titulo { get; set; }

    public string AnoFormatado { get; set; }
  }
}
