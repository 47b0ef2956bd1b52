using DataAccess.Context;
using DataTransfer.Command;

namespace BusinessObjects.service
{
    /// <summary>
    /// Sets the rural property of every line of the commanded IRPF entries and logs the change in
    /// the session's audit. The caller submits the changes and commits.
    /// </summary>
    public class VinculadorDeImovelRural
    {
        private readonly Repositorio repositorio;
        private readonly VinculacaoDeImovelRuralCommand comando;
        private readonly string sessionId;

        public VinculadorDeImovelRural(Repositorio repositorio, VinculacaoDeImovelRuralCommand comando, string sessionId)
        {
            this.repositorio = repositorio;
            this.comando = comando;
            this.sessionId = sessionId;
        }

        public void Vincula()
        {
            var lancamentos = repositorio.LancamentosIRPF.Lista(comando.IdsLancamentos);
            foreach (var lancamento in lancamentos)
                foreach (var partida in lancamento.Partidas)
                    partida.IdImovelRural = comando.IdImovelRural;

            repositorio.LancamentosIRPF.Salva(lancamentos);

            new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS IRPF", "VINCULAÇÃO DE IMÓVEL RURAL", comando.IdsLancamentos);
        }
    }
}
