namespace DataAccess.Repository
{
    public class ParametrosDeIxverencaoFrotasRepository : ParametroDeIxverencaoFrotasRepository { }
}
