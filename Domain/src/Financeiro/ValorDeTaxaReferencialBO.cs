/*
 * Holds one value of a reference rate (IdTaxa) for a reference date. Atualiza copies a DTO entry
 * through the setters, so only the fields that differ raise Changed.
 */
using Domain;
using DataTransfer.DTO;
using System;

namespace Domain.Financeiro
{
  public class ValorDeTaxaReferencialBO:BasicBO
  {

    private int idTaxa;
    private DateTime dataDeReferencia;
    private Decimal valor;

    public int IdTaxa
    {
      get
      {
        return this.idTaxa;
      }
      set
      {
        if(this.idTaxa == value) return;
        this.idTaxa = value;
        Changed(PropertyNames.IdTaxa);
      }
    }

    public DateTime DataDeReferencia
    {
      get
      {
        return this.dataDeReferencia;
      }
      set
      {
        if(DateTime.Equals(this.dataDeReferencia, value)) return;
        this.dataDeReferencia = value;
        Changed(PropertyNames.DataDeReferencia);
      }
    }

    public Decimal Valor
    {
      get
      {
        return this.valor;
      }
      set
      {
        // Decimal equality is numeric, so 1.0 and 1.00 count as equal and raise no notification.
        if(Decimal.Equals(this.valor, value)) return;
        this.valor = value;
        Changed(PropertyNames.Valor);
      }
    }

    public void Atualiza(ValoresDeTaxaReferencialDTO.ValorDTO valorDTO)
    {
      this.DataDeReferencia = valorDTO.DataDeReferencia;
      this.IdTaxa = valorDTO.IdTaxa;
      this.Valor = valorDTO.Valor;
    }

  }
}
