/*
 * Reads vehicles through one query that adds the owner's name and the state's abbreviation. It
 * lists vehicles by plate or finds one by id, by plate and state, or by RENAVAM. Every lookup goes
 * through the same projection, so every DTO carries the same fields.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class VeiculoReader : BasicReader
    {
        public List<VeiculoDTO> ListaVeiculos()
        {
            // Lists every vehicle, active or not, ordered by plate text.
            return QueryVeiculos.OrderBy(v => v.Placa).ToList();
        }

        /// <summary>
        /// Null when there is no such vehicle; the same holds for the lookups by plate and by
        /// RENAVAM.
        /// </summary>
        public VeiculoDTO ConsultaVeiculo(int idVeiculo)
        {
            return QueryVeiculos.FirstOrDefault(v => v.Id == idVeiculo);
        }

        /// <summary>
        /// A plate is unique within a state, so the state is part of the lookup.
        /// </summary>
        public VeiculoDTO ConsultaVeiculoPelaPlacaUF(string placa, int idUnidadeDaFederacao)
        {
            // The plate is compared exactly as given; no trimming or reformatting happens here.
            return QueryVeiculos.FirstOrDefault(v => v.Placa == placa && v.IdUnidadeDaFederacao == idUnidadeDaFederacao);
        }

        public VeiculoDTO ConsultaVeiculoPeloRenavam(string renavam)
        {
            // If several vehicles share a RENAVAM, FirstOrDefault returns one of them, and no
            // ordering fixes which one.
            return QueryVeiculos.FirstOrDefault(v => v.Renavam == renavam);
        }

        /// <summary>
        /// Vehicles with their owner's name and their state's abbreviation.
        /// </summary>
        IQueryable<VeiculoDTO> QueryVeiculos
        {
            get
            {
                // Both joins are left joins through DefaultIfEmpty. A vehicle with no matching
                // owner row or state row is therefore still returned, not dropped.
                return from veiculo in Db.GetTable<VeiculoEntity>()
                       join proprietario in Db.GetTable<ProprietarioDeVeiculoEntity>() on veiculo.IdProprietario equals proprietario.Id into proprietarios
                       from proprietario in proprietarios.DefaultIfEmpty()
                       join uf in Db.GetTable<UnidadeDaFederacaoEntity>() on veiculo.IdUnidadeDaFederacao equals uf.Id into ufs
                       from uf in ufs.DefaultIfEmpty()
                       select new VeiculoDTO
                       {
                           Id = veiculo.Id,
                           TimeStamp = veiculo.TimeStamp,
                           IdProprietario = veiculo.IdProprietario,
                           IdUnidadeDaFederacao = veiculo.IdUnidadeDaFederacao,
                           IsVeiculoDeTracao = veiculo.IsVeiculoDeTracao,
                           IsAtivo = veiculo.IsAtivo,
                           Placa = veiculo.Placa,
                           Renavam = veiculo.Renavam,
                           Tara = veiculo.Tara,
                           CapacidadeKg = veiculo.CapacidadeKg,
                           CapacidadeM3 = veiculo.CapacidadeM3,
                           TipoDeRodado = veiculo.TipoDeRodado,
                           TipoDeCarroceria = veiculo.TipoDeCarroceria,
                           NomeDoProprietario = proprietario.Nome,
                           SiglaDaUF = uf.Sigla
                       };
            }
        }
    }
}
