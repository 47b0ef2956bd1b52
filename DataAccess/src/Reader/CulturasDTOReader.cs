/*
 * Loads the crops through CulturaReader, already sorted by name, and maps each one to the crops
 * screen item. The numeric Comercial and Cobertura columns become booleans, and any nonzero value
 * counts as true.
 */
using System.Linq;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads every crop into the list used by the crops' screen.
    /// </summary>
    public class CulturasDTOReader : BasicReader
    {
        public CulturasDTO ListaCulturas()
        {
            // The list comes from a separate CulturaReader instance and keeps its name order.
            var culturas = new CulturaReader().ListaCulturas();
            // Account classifications and names may be null for crops without the matching
            // account, and they are copied as they are.
            return new CulturasDTO
            {
                Itens = culturas.Select(c => new CulturasDTO.Item
                {
                    IdCultura = c.Id,
                    Nome = c.Nome,
                    IsComercial = c.Comercial != 0,
                    IsCobertura = c.Cobertura != 0,
                    IsAtiva = c.Ativo,
                    IdContaCulturasEmFormacao = c.IdContaCulturasEmFormacao,
                    IdContaCmv = c.IdContaCmv,
                    IdContaDeReceita = c.IdContaDeReceita,
                    ClassificacaoDaContaDeCulturasEmFormacao = c.ClassificacaoDaContaDeCulturasEmFormacao,
                    ClassificacaoDaContaDeCmv = c.ClassificacaoDaContaDeCmv,
                    ClassificacaoDaContaDeReceita = c.ClassificacaoDaContaDeReceita,
                    NomeDaContaDeCulturasEmFormacao = c.NomeDaContaDeCulturasEmFormacao,
                    NomeDaContaDeCmv = c.NomeDaContaDeCmv,
                    NomeDaContaDeReceita = c.NomeDaContaDeReceita,
                    FatorDeConversaoBushelSaca = c.FatorDeConversaoBushelSaca,
                    PesoEspecifico = c.PesoEspecifico
                }).ToList()
            };
        }
    }
}
