/*
 * Builds a recipient DTO from the parsed invoice-info object of an NF-e. The public entry point
 * picks one of three mappings by the object's runtime type: the nfe200, nfe310 or nfe400
 * TNFeInfNFe. Each private overload reads the same dest and enderDest fields and passes
 * neighborhood, complement and number through Truncate before filling the DTO.
 */
using DataTransfer.DTO;
using Infra.TypeExtension;
using System;

namespace Domain.Compras
{
    public class DestinatarioDeNotaFiscalFactory
    {
        public DestinatarioDeNotaFiscalDTO CriaDestinatario(object nfe)
        {
            // Exact type equality is used, so a subclass of a supported type falls through to the
            // exception. A null argument fails here at GetType, before any branch is taken.
            var versao = nfe.GetType();
            if (versao == typeof(nfe200.TNFeInfNFe))
                return criaDestinatario(nfe as nfe200.TNFeInfNFe);
            else if (versao == typeof(nfe310.TNFeInfNFe))
                return criaDestinatario(nfe as nfe310.TNFeInfNFe);
            else if (versao == typeof(nfe400.TNFeInfNFe))
                return criaDestinatario(nfe as nfe400.TNFeInfNFe);
            else
                throw new Exception(String.Format("XML versão {0} não suportada!", versao));
        }

        /// <summary>
        /// The three overloads match field for field, so a change to one mapping has to be repeated
        /// in the other two to keep the versions consistent. Bairro and Complemento go through
        /// Truncate with limit 40 and Numero with limit 10. The other strings are copied as read,
        /// and SiglaDoEstado is the text form of UF.
        /// </summary>
        private DestinatarioDeNotaFiscalDTO criaDestinatario(nfe200.TNFeInfNFe nfe)
        {
            // CnpjCpf takes dest.Item unchanged, so nothing here checks whether it holds a CNPJ or
            // a CPF.
            return new DestinatarioDeNotaFiscalDTO()
            {
                Bairro = nfe.dest.enderDest.xBairro.Truncate(40),
                Cep = nfe.dest.enderDest.CEP,
                CnpjCpf = nfe.dest.Item,
                CodigoDoMunicipio = nfe.dest.enderDest.cMun,
                Complemento = nfe.dest.enderDest.xCpl.Truncate(40),
                InscricaoEstadual = nfe.dest.IE,
                Logradouro = nfe.dest.enderDest.xLgr,
                Nome = nfe.dest.xNome,
                NomeDoMunicipio = nfe.dest.enderDest.xMun,
                Numero = nfe.dest.enderDest.nro.Truncate(10),
                SiglaDoEstado = nfe.dest.enderDest.UF.ToString(),
            };
        }

        private DestinatarioDeNotaFiscalDTO criaDestinatario(nfe310.TNFeInfNFe nfe)
        {
            return new DestinatarioDeNotaFiscalDTO()
            {
                Bairro = nfe.dest.enderDest.xBairro.Truncate(40),
                Cep = nfe.dest.enderDest.CEP,
                CnpjCpf = nfe.dest.Item,
                CodigoDoMunicipio = nfe.dest.enderDest.cMun,
                Complemento = nfe.dest.enderDest.xCpl.Truncate(40),
                InscricaoEstadual = nfe.dest.IE,
                Logradouro = nfe.dest.enderDest.xLgr,
                Nome = nfe.dest.xNome,
                NomeDoMunicipio = nfe.dest.enderDest.xMun,
                Numero = nfe.dest.enderDest.nro.Truncate(10),
                SiglaDoEstado = nfe.dest.enderDest.UF.ToString(),
            };
        }

        private DestinatarioDeNotaFiscalDTO criaDestinatario(nfe400.TNFeInfNFe nfe)
        {
            return new DestinatarioDeNotaFiscalDTO()
            {
                Bairro = nfe.dest.enderDest.xBairro.Truncate(40),
                Cep = nfe.dest.enderDest.CEP,
                CnpjCpf = nfe.dest.Item,
                CodigoDoMunicipio = nfe.dest.enderDest.cMun,
                Complemento = nfe.dest.enderDest.xCpl.Truncate(40),
                InscricaoEstadual = nfe.dest.IE,
                Logradouro = nfe.dest.enderDest.xLgr,
                Nome = nfe.dest.xNome,
                NomeDoMunicipio = nfe.dest.enderDest.xMun,
                Numero = nfe.dest.enderDest.nro.Truncate(10),
                SiglaDoEstado = nfe.dest.enderDest.UF.ToString(),
            };
        }
    }
}
