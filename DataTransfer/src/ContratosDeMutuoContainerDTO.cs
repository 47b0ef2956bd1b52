/*
 * Holds a list of ContratoDeMutuoDTO contracts with Id-keyed lookup tables of the Empresa,
 * ContaContabil and ContaCorrente objects they reference, so that an object shared by several
 * contracts is held once. Normalize builds the three dictionaries from the contracts' references
 * and then clears those references. Denormalize reverses this by looking each reference up through
 * the contract's Id properties. It therefore needs filled dictionaries and Id properties that
 * match their keys. Each setter raises a change notification only when a different instance is
 * assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PropertyChanged;

using Constants;

namespace DataTransfer.DTO
{
    public class ContratosDeMutuoContainerDTO : DTOBase
    {
        private List<ContratoDeMutuoDTO> contratos;
        private Dictionary<Int32, ContratoDeMutuoDTO.Empresa> empresas;
        private Dictionary<Int32, ContratoDeMutuoDTO.ContaContabil> contasContabeis;
        private Dictionary<Int32, ContratoDeMutuoDTO.ContaCorrente> contasCorrentes;

        public List<ContratoDeMutuoDTO> Contratos
        {
            get { return this.contratos; }
            set
            {
                // List and Dictionary do not override Equals, so this is a reference comparison:
                // assigning the same instance again raises no event, and edits made inside the
                // collection raise none either.
                if (Object.Equals(this.contratos, value)) return;
                this.contratos = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Contratos);
            }
        }

        public Dictionary<Int32, ContratoDeMutuoDTO.Empresa> Empresas
        {
            get { return this.empresas; }
            set
            {
                if (Object.Equals(this.empresas, value)) return;
                this.empresas = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Empresas);
            }
        }

        public Dictionary<Int32, ContratoDeMutuoDTO.ContaContabil> ContasContabeis
        {
            get { return this.contasContabeis; }
            set
            {
                if (Object.Equals(this.contasContabeis, value)) return;
                this.contasContabeis = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.ContasContabeis);
            }
        }

        public Dictionary<Int32, ContratoDeMutuoDTO.ContaCorrente> ContasCorrentes
        {
            get { return this.contasCorrentes; }
            set
            {
                if (Object.Equals(this.contasCorrentes, value)) return;
                this.contasCorrentes = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.ContasCorrentes);
            }
        }

        public void Normalize()
        {
            var cedentes = Contratos.Select(c => c.Cedente);
            var favorecidos = Contratos.Select(c => c.Favorecido);

            // Union already drops repeats by default equality, and the result is then keyed by Id.
            // Two different objects with the same Id make ToDictionary throw ArgumentException,
            // and a null Cedente or Favorecido throws when e.Id is read. Example: three contracts
            // that all share one Cedente object give one Empresas entry.
            this.Empresas = cedentes.Union(favorecidos).Distinct().ToDictionary(e => e.Id);
            
            var contasCedentes = Contratos.Select(c => c.ContaContabilDoCedente);
            var conatsFavorecidos = Contratos.Select(c => c.ContaContabilDoFavorecido);

            this.ContasContabeis = contasCedentes.Union(conatsFavorecidos).Distinct().ToDictionary(c => c.Id);

            // Only the payment account is optional, so nulls are filtered out here; a contract
            // without one adds no entry.
            this.ContasCorrentes = Contratos.Where(i=>i.ContaCorrentePagamentos != null).
                                              Select(i=>i.ContaCorrentePagamentos).
                                              Distinct().ToDictionary(c => c.Id);

            // The Select queries are lazy, but ToDictionary has already run them, so clearing the
            // references now leaves the dictionaries intact.
            foreach (ContratoDeMutuoDTO contrato in this.Contratos)
            {
                contrato.Cedente = null;
                contrato.Favorecido = null;
                contrato.ContaContabilDoCedente = null;
                contrato.ContaContabilDoFavorecido = null;
                contrato.ContaCorrentePagamentos = null;
            }
        }

        public void Denormalize()
        {
            foreach (ContratoDeMutuoDTO contrato in this.Contratos)
            {
                contrato.Cedente = this.Empresas[contrato.IdCedente];
                contrato.Favorecido = this.Empresas[contrato.IdFavorecido];
                contrato.ContaContabilDoCedente = this.ContasContabeis[contrato.IdContaContabilCedente];
                contrato.ContaContabilDoFavorecido = this.ContasContabeis[contrato.IdContaContabilFavorecido];
                // A missing key in any lookup throws KeyNotFoundException. A null
                // IdContaCorrentePagamentos leaves the payment account null, which mirrors the
                // null filter in Normalize.
                contrato.ContaCorrentePagamentos = contrato.IdContaCorrentePagamentos == null ? null : this.ContasCorrentes[contrato.IdContaCorrentePagamentos.Value];
            }
        }
    }
}
