/*
 * Holds IdCTe, NumeroProtocoloAutorizacao, ChaveDeAcesso and ArquivoXml as plain properties; only
 * DataDeEmissao has logic, converting its value when set.
 */
using System;
using System.ComponentModel;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
  public class AvisoDeAutorizacaoDeUsoDeCTeDTO : INotifyPropertyChanged
  {
    public int IdCTe { get; set; }
    
    private DateTime dataDeEmissao;
    public DateTime DataDeEmissao
    {
      get { return dataDeEmissao; }
      // The field keeps the result of ToUtc, so a later read may differ from the value that was
      // assigned.
      set { dataDeEmissao = value.ToUtc(); }
    }

    public string NumeroProtocoloAutorizacao { get; set; }

    public string ChaveDeAcesso { get; set; }

    public string ArquivoXml { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
