/*
 * Carries filter criteria made of a period, company and supplier id lists, a company-names string
 * and an include-any-company flag. Copia fills an existing instance from another, and Clona uses
 * it to build a new independent copy.
 */
namespace DataTransfer.DTO
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PropertyChanged;

    [AddINotifyPropertyChangedInterface]
    public class FiltroDoBalancoDeAdiantamentosAFuncionariosDTO
    {

        public BasicPeriodoDTO Periodo { get; set; }

        public IEnumerable<Int32> IdsEmpresas { get; set; }

        public IEnumerable<Int32> IdsFornecedores { get; set; }

        public String NomesDasEmpresas { get; set; }

        public Boolean IsIncluirQualquerEmpresa { get; set; }

        public static void Copia(FiltroDoBalancoDeAdiantamentosAFuncionariosDTO origem, FiltroDoBalancoDeAdiantamentosAFuncionariosDTO destino)
        {
            // origem.Periodo must not be null, or this throws before any other field of destino is
            // set.
            destino.Periodo = origem.Periodo.Clone();
            // Select plus ToList builds a new list, so later changes to the source collection
            // don't reach the destination. A null IdsEmpresas makes Select throw
            // ArgumentNullException.
            destino.IdsEmpresas = origem.IdsEmpresas.Select(x => x).ToList();
            destino.IdsFornecedores = origem.IdsFornecedores.Select(x => x).ToList();
            destino.IsIncluirQualquerEmpresa = origem.IsIncluirQualquerEmpresa;
            destino.NomesDasEmpresas = origem.NomesDasEmpresas;
        }

        public FiltroDoBalancoDeAdiantamentosAFuncionariosDTO Clona()
        {
            var clone = new FiltroDoBalancoDeAdiantamentosAFuncionariosDTO();
            Copia(this, clone);
            return clone;
        }

    }
}
