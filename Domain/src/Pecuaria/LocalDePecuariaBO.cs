/*
 * Holds a livestock location's name, active flag, capacity and the ids of its company, stock item,
 * capacity unit and business unit, each behind a setter that returns early when the value is
 * unchanged and otherwise calls ModificarPror with the property's name. Atualiza copies a
 * LocalDePecuariaDTO through these setters, and CentroDeCusto looks up the matching cost centre
 * through the inherited repositorio on first read and keeps it.
 */
using DataTransfer.DTO;
using System;

namespace Domain.Pecuaria
{
    public class LocalDePecuariaBO : BasicBO
    {
        #region Fields

        bool ativo;
        int capacidade;
        int idEmpresa;
        int idItemDeEstoque;
        int idUnidadeDeMedidaDaCapacidade;
        int idUnidadeDeNegocio;
        string nome;
        /// <summary>
        /// Cache for CentroDeCusto; nothing in this class resets it, so it keeps the first cost
        /// centre found.
        /// </summary>
        Domain.ContabilidadeGerencial.CentroDeCustoBO centroDeCusto;

        #endregion

        #region Properties

        public int IdEmpresa
        {
            get
            {
                return idEmpresa;
            }
            set
            {
                if (idEmpresa == value)
                    return;

                idEmpresa = value;
                ModificarPror(nameof(IdEmpresa));
            }
        }

        public int IdItemDeEstoque
        {
            get
            {
                return idItemDeEstoque;
            }
            set
            {
                if (idItemDeEstoque == value)
                    return;

                idItemDeEstoque = value;
                ModificarPror(nameof(IdItemDeEstoque));
            }
        }

        public int IdUnidadeDeNegocio
        {
            get
            {
                return idUnidadeDeNegocio;
            }
            set
            {
                if (idUnidadeDeNegocio == value)
                    return;

                idUnidadeDeNegocio = value;
                ModificarPror(nameof(IdUnidadeDeNegocio));
            }
        }

        public int IdUnidadeDeMedidaDaCapacidade
        {
            get
            {
                return idUnidadeDeMedidaDaCapacidade;
            }
            set
            {
                if (idUnidadeDeMedidaDaCapacidade == value)
                    return;

                idUnidadeDeMedidaDaCapacidade = value;
                ModificarPror(nameof(IdUnidadeDeMedidaDaCapacidade));
            }
        }

        public string Nome
        {
            get
            {
                return nome;
            }
            set
            {
                // string.Equals compares ordinally and case-sensitively here, so "Curral" to
                // "curral" counts as a change, as does null to "".
                if (string.Equals(nome, value))
                    return;

                nome = value;
                ModificarPror(nameof(Nome));
            }
        }

        public bool Ativo
        {
            get
            {
                return ativo;
            }
            set
            {
                // Comparing before assigning means setting the same value again makes no
                // ModificarPror call; every setter here follows this pattern.
                if (ativo == value)
                    return;

                ativo = value;
                ModificarPror(nameof(Ativo));
            }
        }

        public int Capacidade
        {
            get
            {
                return capacidade;
            }
            set
            {
                if (capacidade == value)
                    return;

                capacidade = value;
                ModificarPror(nameof(Capacidade));
            }
        }

        public Domain.ContabilidadeGerencial.CentroDeCustoBO CentroDeCusto
        {
            get
            {
                if (centroDeCusto == null)
                {
                    // Looks up the cost centre by the fixed label "Local de pecuária" plus this
                    // location's Id, then gives it this object's repositorio.
                    centroDeCusto = repositorio.CentrosDeCustos
                        .Consulta("Local de pecuária", Id);

                    // A missing cost centre throws instead of returning null, so any read of
                    // CentroDeCusto fails for a location without one.
                    if (centroDeCusto == null)
                        throw new Exception("Centro de custos não encontrado!");

                    centroDeCusto.Repositorio = repositorio;
                }

                return centroDeCusto;
            }
        }

        #endregion

        #region Methods

        public void Atualiza(LocalDePecuariaDTO localDTO)
        {
            // Each field goes through its setter, so only changed values reach ModificarPror; the
            // cached cost centre is left as it is, and TimeStamp is copied last.
            Ativo = localDTO.Ativo;
            Capacidade = localDTO.Capacidade;
            IdEmpresa = localDTO.IdEmpresa;
            IdItemDeEstoque = localDTO.IdItemDeEstoque;
            IdUnidadeDeMedidaDaCapacidade = localDTO.IdUnidadeDeMedidaDaCapacidade;
            IdUnidadeDeNegocio = localDTO.IdUnidadeDeNegocio;
            Nome = localDTO.Nome;
            TimeStamp = localDTO.TimeStamp;
        }

        #endregion
    }
}
