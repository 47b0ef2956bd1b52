/*
 * Bundles a preferences object and a filter object into one request and raises PropertyChanged
 * when either reference is replaced.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace DataTransfer.DTO
{
  public class DetalhesResultadoPorTalhaoRequestDTO : 
    INotifyPropertyChanged
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PreferenciasDeResultadoPorTalhaoDTO preferencias;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FiltroDetalhesResultadoPorTalhaoDTO filtro;

    public event PropertyChangedEventHandler PropertyChanged;

    public PreferenciasDeResultadoPorTalhaoDTO Preferencias
    {
      get => this.preferencias;
      set
      {
        // object.Equals accepts nulls on either side, so setting null over null or assigning the
        // same instance raises no event.
        if (object.Equals(this.preferencias, value))
          return;
        this.preferencias = value;
        this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Preferencias)));
      }
    }

    public FiltroDetalhesResultadoPorTalhaoDTO Filtro
    {
      get => this.filtro;
      set
      {
        if (object.Equals(this.filtro, value))
          return;
        this.filtro = value;
        this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Filtro)));
      }
    }

    [DebuggerNonUserCode]
    protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
    {
      // With no handler attached the null-conditional call does nothing; handlers run after the
      // field already holds the new value.
      this.PropertyChanged?.Invoke(this, eventArgs);
    }
  }
}
