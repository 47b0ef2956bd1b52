/*
 * Holds a municipality and resolves its state lazily from the repository by idEstado, caching the
 * result until the id changes.
 */
using System;

namespace Domain.Financeiro
{
    public class MunicipioBO : BasicBO
    {
        private int idEstado;
        private UnidadeDaFederacaoBO estado;

        public string Nome { get; set; }
        public string CodigoIBGE { get; set; }
        public string CodigoTom { get; set; }

        public int IdEstado
        {
            get => idEstado;

            set
            {
                // Setting the same id keeps the cached state and raises no notices.
                if (idEstado == value) return;
                // Cleared before the store: PropertyChanged.Fody raises the notices right after it.
                estado = null;
                idEstado = value;
                NotifyPropertyChanged(nameof(Estado));
                NotifyPropertyChanged(nameof(IdEstado));
            }
        }

        public UnidadeDaFederacaoBO Estado
        {
            get
            {
                // The first read queries the repository. A missing state throws instead of
                // returning null, and the loaded state inherits this repository if it has none.
                if (estado != null) return estado;
                estado = repositorio.UnidadesDaFederacao.ConsultaUnidade(idEstado);
                if (estado == null) throw new Exception($"Estado {idEstado} não encontrado!");
                estado.Repositorio = estado.Repositorio ?? repositorio;
                return estado;
            }
        }
    }
}
