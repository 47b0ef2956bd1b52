using DataTransfer.DTO;
using Domain.interfaces;
using MySql.Data.MySqlClient;

namespace DataAccess.Reader
{
    /// <summary>
    /// Declares no members here; everything it exposes comes from BasicReader.
    /// </summary>
    public partial class CustoAAtivarReader : BasicReader, ICustoAAtivarReader
    {
    }
}
