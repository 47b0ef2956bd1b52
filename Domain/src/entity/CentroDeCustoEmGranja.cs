/*
 * Maps a row pairing IdGranja with IdCentroDeCusto through LINQ to SQL, with a database-generated
 * key and a row-version column. NomeDaGranja, NomeDoCentroDeCusto and IdUnidadeDeNegocio have no
 * [Column], so the mapping neither loads nor saves them and they hold only what other code
 * assigns. Every setter skips unchanged values and otherwise raises a notification under its own
 * name only.
 */
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace Domain.entity
{
    [Table]
    public class CentroDeCustoEmGranja : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idGranja;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idCentroDeCusto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaGranja;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoCentroDeCusto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idUnidadeDeNegocio;

        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get => id;
            set
            {
                if (id == value)
                    return;
                id = value;
                RaisePropertyChanged(PropertyNames.Id);
            }
        }

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get => timeStamp;
            set
            {
                // byte arrays are compared by reference, so an equal but distinct array still
                // notifies.
                if (object.Equals(timeStamp, value))
                    return;
                timeStamp = value;
                RaisePropertyChanged(PropertyNames.TimeStamp);
            }
        }

        /// <summary>
        /// This id is non-nullable, so an entity saved without assigning it stores 0. Nothing in
        /// this class checks that the id refers to an existing row.
        /// </summary>
        [Column]
        public int IdGranja
        {
            get => idGranja;
            set
            {
                if (idGranja == value)
                    return;
                idGranja = value;
                RaisePropertyChanged(PropertyNames.IdGranja);
            }
        }

        [Column]
        public int IdCentroDeCusto
        {
            get => idCentroDeCusto;
            set
            {
                if (idCentroDeCusto == value)
                    return;
                idCentroDeCusto = value;
                RaisePropertyChanged(PropertyNames.IdCentroDeCusto);
            }
        }

        /// <summary>
        /// Changing IdGranja neither clears nor refreshes this name, so the two can disagree until
        /// other code updates both.
        /// </summary>
        public string NomeDaGranja
        {
            get => nomeDaGranja;
            set
            {
                if (string.Equals(nomeDaGranja, value, System.StringComparison.Ordinal))
                    return;
                nomeDaGranja = value;
                RaisePropertyChanged(PropertyNames.NomeDaGranja);
            }
        }

        /// <summary>
        /// Likewise, this name is not tied to IdCentroDeCusto and must be kept in step with it by
        /// the code that assigns them.
        /// </summary>
        public string NomeDoCentroDeCusto
        {
            get => nomeDoCentroDeCusto;
            set
            {
                if (string.Equals(nomeDoCentroDeCusto, value, System.StringComparison.Ordinal))
                    return;
                nomeDoCentroDeCusto = value;
                RaisePropertyChanged(PropertyNames.NomeDoCentroDeCusto);
            }
        }

        /// <summary>
        /// int.Equals boxes both nullables through object.Equals, so null replacing null is skipped
        /// while null replacing 0 notifies.
        /// </summary>
        public int? IdUnidadeDeNegocio
        {
            get => idUnidadeDeNegocio;
            set
            {
                if (int.Equals(idUnidadeDeNegocio, value))
                    return;
                idUnidadeDeNegocio = value;
                RaisePropertyChanged(PropertyNames.IdUnidadeDeNegocio);
            }
        }
    }
}
