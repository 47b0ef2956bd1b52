namespace VeldeVik.services
{
    /// <summary>
    /// The farm planning service hosted a second time, under its own name and address, with the
    /// same contract and operations as PlanejamentoAgricolaService.
    /// </summary>
    public class PlanejamentoAgricolaService2 : PlanejamentoAgricolaService
    {
    }
}
