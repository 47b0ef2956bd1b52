/*
 * Builds an issuer DTO from an NF-e invoice-info object. CriaEmitente chooses one of three private
 * mappings by the object's exact runtime type and throws for any other type. The mappings match
 * field for field: they read emit and enderEmit and uppercase the text fields. They pass
 * neighborhood and complement through Truncate with limit 40 and the street number with limit 10.
 * They format the phone with a new FormatadorDeTelefone on each call.
 */
using DataTransfer.DTO;
using Infra.Service;
using Infra.TypeExtension;
using System;

namespace Domain.Compras
{
    public class EmitenteDeNotaFiscalFactory
    {
        public EmitenteDeNotaFiscalDTO CriaEmitente(object nfe)
        {
            // Type equality, rather than an is-check, means only these three exact classes are
            // accepted. The exception message carries the full type name of the unsupported input.
            var versao = nfe.GetType();
            if (versao == typeof(nfe200.TNFeInfNFe))
                return criaEmitente(nfe as nfe200.TNFeInfNFe);
            else if (versao == typeof(nfe310.TNFeInfNFe))
                return criaEmitente(nfe as nfe310.TNFeInfNFe);
            else if (versao == typeof(nfe400.TNFeInfNFe))
                return criaEmitente(nfe as nfe400.TNFeInfNFe);
            else
                throw new Exception(String.Format("XML versão {0} não suportada!", versao));
        }

        private EmitenteDeNotaFiscalDTO criaEmitente(nfe200.TNFeInfNFe nfe)
        {
            // Bairro, Complemento, Logradouro and NomeFantasia use the null-conditional operator,
            // so a missing element becomes null in the DTO. Nome and NomeDoMunicipio call ToUpper
            // directly, so a null value there throws NullReferenceException. ToUpper follows the
            // current culture. Cep, CnpjCpf, CodigoDoMunicipio and both registration numbers are
            // copied without change.
            return new EmitenteDeNotaFiscalDTO()
            {
                Bairro = nfe.emit.enderEmit.xBairro?.Truncate(40)?.ToUpper(),
                Cep = nfe.emit.enderEmit.CEP,
                CnpjCpf = nfe.emit.Item,
                CodigoDoMunicipio = nfe.emit.enderEmit.cMun,
                Complemento = nfe.emit.enderEmit.xCpl?.Truncate(40)?.ToUpper(),
                Logradouro = nfe.emit.enderEmit.xLgr?.ToUpper(),
                Nome = nfe.emit.xNome.ToUpper(),
                NomeFantasia = nfe.emit.xFant?.ToUpper(),
                NomeDoMunicipio = nfe.emit.enderEmit.xMun.ToUpper(),
                Numero = nfe.emit.enderEmit.nro.Truncate(10),
                SiglaDoEstado = nfe.emit.enderEmit.UF.ToString().ToUpper(),
                Telefone = new FormatadorDeTelefone().Formata(nfe.emit.enderEmit.fone),
                InscricaoEstadual = nfe.emit.IE,
                InscricaoMunicipal = nfe.emit.IM,
            };
        }

        /// <summary>
        /// Same mapping as the nfe200 overload, applied to the version 310 type. Edits to one
        /// overload need matching edits in the other two.
        /// </summary>
        private EmitenteDeNotaFiscalDTO criaEmitente(nfe310.TNFeInfNFe nfe)
        {
            return new EmitenteDeNotaFiscalDTO()
            {
                Bairro = nfe.emit.enderEmit.xBairro?.Truncate(40)?.ToUpper(),
                Cep = nfe.emit.enderEmit.CEP,
                CnpjCpf = nfe.emit.Item,
                CodigoDoMunicipio = nfe.emit.enderEmit.cMun,
                Complemento = nfe.emit.enderEmit.xCpl?.Truncate(40)?.ToUpper(),
                Logradouro = nfe.emit.enderEmit.xLgr?.ToUpper(),
                Nome = nfe.emit.xNome.ToUpper(),
                NomeFantasia = nfe.emit.xFant?.ToUpper(),
                NomeDoMunicipio = nfe.emit.enderEmit.xMun.ToUpper(),
                Numero = nfe.emit.enderEmit.nro.Truncate(10),
                SiglaDoEstado = nfe.emit.enderEmit.UF.ToString().ToUpper(),
                Telefone = new FormatadorDeTelefone().Formata(nfe.emit.enderEmit.fone),
                InscricaoEstadual = nfe.emit.IE,
                InscricaoMunicipal = nfe.emit.IM,
            };
        }

        private EmitenteDeNotaFiscalDTO criaEmitente(nfe400.TNFeInfNFe nfe)
        {
            return new EmitenteDeNotaFiscalDTO()
            {
                Bairro = nfe.emit.enderEmit.xBairro?.Truncate(40)?.ToUpper(),
                Cep = nfe.emit.enderEmit.CEP,
                CnpjCpf = nfe.emit.Item,
                CodigoDoMunicipio = nfe.emit.enderEmit.cMun,
                Complemento = nfe.emit.enderEmit.xCpl?.Truncate(40)?.ToUpper(),
                Logradouro = nfe.emit.enderEmit.xLgr?.ToUpper(),
                Nome = nfe.emit.xNome.ToUpper(),
                NomeFantasia = nfe.emit.xFant?.ToUpper(),
                NomeDoMunicipio = nfe.emit.enderEmit.xMun.ToUpper(),
                Numero = nfe.emit.enderEmit.nro.Truncate(10),
                SiglaDoEstado = nfe.emit.enderEmit.UF.ToString().ToUpper(),
                Telefone = new FormatadorDeTelefone().Formata(nfe.emit.enderEmit.fone),
                InscricaoEstadual = nfe.emit.IE,
                InscricaoMunicipal = nfe.emit.IM,
            };
        }
    }
}
