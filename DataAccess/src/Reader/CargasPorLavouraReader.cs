/*
 * Builds a load report for one crop and agricultural year. It first fetches the IDs of the
 * companies the repository permits. It then queries the load view for rows that match both IDs and
 * one of those companies, sorts them, and copies each row into a DTO item. The query runs only
 * when the list is materialized into the report DTO.
 */
#region

using DataAccess.Context;
using DataAccess.DBView;
using DataTransfer.DTO;
using Domain.interfaces;
using System.Linq;

#endregion

namespace DataAccess.Reader
{
    public class CargasPorLavouraReader : BasicReader
    {
        #region Construtor

        /// <summary>
        /// A new repository is created for each reader instance, and every call asks it again for
        /// the permitted companies.
        /// </summary>
        private readonly IRepositorio repositorio = new Repositorio();

        #endregion

        #region Métodos Públicos

        public CargasPorLavouraDTO ConsultaRelatorio(int idCultura, int idAnoAgricola)
        {
            // The IDs are fetched before the query so the company filter can check each row
            // against them, and an empty list returns no loads.
            var idsEmpresas = repositorio.Empresas.ListaIdsDasEmpresasPermitidas();

            // Sorting by date and then by document ID keeps loads from the same date in a
            // repeatable order.
            var consulta =
                Db.GetTable<CargaPorLavouraDBView>()
                    .Where(carga => carga.IdCultura == idCultura && carga.IdAnoAgricola == idAnoAgricola &&
                                            idsEmpresas.Contains(carga.IdEmpresa.Value))
                    .OrderBy(carga => carga.Data)
                    .ThenBy(carga => carga.IdDocumento)
                    .Select(carga => new
                    DataTransfer.DTO.CargasPorLavouraDTO.Carga
                    {
                        AnoAgricola = carga.AnoAgricola,
                        Area = carga.Area,
                        Data = carga.Data,
                        Destino = carga.Destino,
                        Fazenda = carga.Fazenda,
                        IdDocumento = carga.IdDocumento,
                        IdEmpresa = carga.IdEmpresa.Value,
                        NomeDaEmpresa = carga.NomeDaEmpresa,
                        NomeDoMotorista = carga.NomeDoMotorista,
                        NotaFiscal = carga.NotaFiscal,
                        NumeroRomaneio = carga.NumeroRomaneio,
                        PesoDescontado = carga.PesoDescontado,
                        PesoLimpoSeco = carga.PesoLimpoSeco,
                        PesoLiquido = carga.PesoLiquido,
                        PlacaDoVeiculo = carga.PlacaDoVeiculo,
                        Safra = carga.Safra,
                        Talhao = carga.Talhao,
                        TipoDeDocumento = carga.TipoDeDocumento,
                        Variedade = carga.Variedade,
                    });

            // ToList executes the deferred query here, exactly once.
            var consultaReturn = new CargasPorLavouraDTO()
            {
                Cargas = consulta.ToList(),
            };

            return consultaReturn;
        }

        #endregion
    }
}
