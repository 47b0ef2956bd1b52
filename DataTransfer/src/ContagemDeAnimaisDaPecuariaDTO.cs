/*
 * Holds head counts for seven cattle categories, with a static helper that copies every count from
 * one instance to another.
 */
namespace DataTransfer.DTO
{
  public class ContagemDeAnimaisDaPecuariaDTO
  {
    public int NumeroDeBezerros { get; set; }
    public int NumeroDeBezerras { get; set; }
    public int NumeroDeNovilhos { get; set; }
    public int NumeroDeNovilhas { get; set; }
    public int NumeroDeBois { get; set; }
    public int NumeroDeVacas { get; set; }
    public int NumeroDeTouros { get; set; }

    /// <summary>
    /// Overwrites each count on destino with origem's value, one field at a time; destino remains
    /// the same object, and a null argument throws NullReferenceException.
    /// </summary>
    public static void Copia(ContagemDeAnimaisDaPecuariaDTO origem, ContagemDeAnimaisDaPecuariaDTO destino)
    {
      destino.NumeroDeBezerros = origem.NumeroDeBezerros;
      destino.NumeroDeBezerras = origem.NumeroDeBezerras;
      destino.NumeroDeNovilhos = origem.NumeroDeNovilhos;
      destino.NumeroDeNovilhas = origem.NumeroDeNovilhas;
      destino.NumeroDeBois = origem.NumeroDeBois;
      destino.NumeroDeVacas = origem.NumeroDeVacas;
      destino.NumeroDeTouros = origem.NumeroDeTouros;
    }
  }
}
