/*
 * Rejects a new or edited grain ticket (romaneio) when its ticket or invoice numbers already
 * appear in a given list of tickets. VerificaDuplicidades runs six independent checks against that
 * list and adds one line of text for each hit. If any line was added, it throws one Exception that
 * carries all the lines, so the caller sees every conflict at once. If nothing matched, it returns
 * normally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataTransfer.DTO;

namespace Domain.Graos
{
    /// <summary>
    /// Holds no state, so one instance can be reused for any number of checks.
    /// </summary>
    public class RomaneioValidator
    {
        /// <summary>
        /// An empty romaneios list returns at once without reading the DTO. Otherwise each check is
        /// skipped when its number is null, zero or empty, or when the key it is scoped by is
        /// missing.
        /// </summary>
        public void VerificaDuplicidades(DocumentosDeRomaneioDTO documentosDeRomaneio, List<RomaneioBO> romaneios)
        {
            var sb = new StringBuilder();

            if (!romaneios.Any())
            {
                return;
            }
            
            // A null or zero origin ticket number means there is nothing to compare, so the check
            // is skipped.
            if (((documentosDeRomaneio.NumeroRomaneioOrigem != null) && (documentosDeRomaneio.NumeroRomaneioOrigem.Value != 0)))
            {
                // Matches on state registration (InscricaoEstadual) and number only, with no
                // filter on IdAnoAgricola. The origin-invoice check below does filter by
                // IdAnoAgricola.
                var romaneiosDuplicados = romaneios.Where(romaneio => (((romaneio.InscricaoEstadual == documentosDeRomaneio.InscricaoEstadual) && (romaneio.NumeroRomaneioOrigem == documentosDeRomaneio.NumeroRomaneioOrigem))));
                // Only the first match is reported, and its year, safra and item name go into the
                // message.
                var romaneioDuplicado = romaneiosDuplicados.FirstOrDefault();
                if (romaneioDuplicado != null)
                {
                    sb.AppendLine(
                        "Romaneio " + documentosDeRomaneio.NumeroRomaneioOrigem + " já lançado em " + romaneioDuplicado.AnoAgricola.AnoFormatado + " - "
                        + romaneioDuplicado.Safra + " - " + romaneioDuplicado.ItemDeEstoque.Nome + "!");
                }
            }

            // An origin invoice counts as a duplicate only within the same InscricaoEstadual and
            // the same agricultural year.
            if (((!string.IsNullOrEmpty(documentosDeRomaneio.NumeroNotaFiscalOrigem)) && 
                 romaneios.Any(r => (r.InscricaoEstadual == documentosDeRomaneio.InscricaoEstadual) && (r.NumeroNotaFiscalOrigem == documentosDeRomaneio.NumeroNotaFiscalOrigem) && (r.IdAnoAgricola == documentosDeRomaneio.IdAnoAgricola))))
            {
                sb.AppendLine("Nota Fiscal " + documentosDeRomaneio.NumeroNotaFiscalOrigem + " já lançada!");
            }

            // Destination ticket numbers are checked per client here and per destination location
            // further down. Each of these checks needs its own key to be non-null.
            if (((((documentosDeRomaneio.NumeroRomaneioDestino != null) && (documentosDeRomaneio.NumeroRomaneioDestino.Value != 0)) 
                && ((documentosDeRomaneio.IdCliente != null))) && 
                romaneios.Any(r => (((r.IdCliente == documentosDeRomaneio.IdCliente) && (r.NumeroRomaneioDestino == documentosDeRomaneio.NumeroRomaneioDestino))))))
            {
                sb.AppendLine("Romaneio " + documentosDeRomaneio.NumeroRomaneioDestino + " já lançado!");
            }

            if (((!string.IsNullOrEmpty(documentosDeRomaneio.NumeroNotaFiscalDestino)) && (documentosDeRomaneio.IdCliente != null)) && 
                romaneios.Any(r => (r.IdCliente == documentosDeRomaneio.IdCliente) && (r.NumeroNotaFiscalDestino == documentosDeRomaneio.NumeroNotaFiscalDestino)))
            {
                sb.AppendLine("Nota Fiscal " + documentosDeRomaneio.NumeroNotaFiscalDestino + " já lançada!");
            }

            if (((((documentosDeRomaneio.NumeroRomaneioDestino != null) && (documentosDeRomaneio.NumeroRomaneioDestino.Value != 0)) 
                && ((documentosDeRomaneio.IdLocalDestino != null))) && 
                romaneios.Any(r => (((r.IdLocalDestino == documentosDeRomaneio.IdLocalDestino) && (r.NumeroRomaneioDestino == documentosDeRomaneio.NumeroRomaneioDestino))))))
            {
                sb.AppendLine("Romaneio " + documentosDeRomaneio.NumeroRomaneioDestino + " já lançado!");
            }

            if (((!string.IsNullOrEmpty(documentosDeRomaneio.NumeroNotaFiscalDestino)) && (documentosDeRomaneio.IdLocalDestino != null)) && 
                romaneios.Any(r => (r.IdLocalDestino == documentosDeRomaneio.IdLocalDestino) && (r.NumeroNotaFiscalDestino == documentosDeRomaneio.NumeroNotaFiscalDestino)))
            {
                sb.AppendLine("Nota Fiscal " + documentosDeRomaneio.NumeroNotaFiscalDestino + " já lançada!");
            }

            // An empty builder means no check matched, so the method returns without throwing.
            if (sb.Length <= 0) return;
            throw new Exception(sb.ToString());
        }
    }
}
