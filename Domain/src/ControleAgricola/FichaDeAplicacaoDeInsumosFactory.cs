using System;
using Domain.PlanejamentoAgricola;
using MobileDataTransfer.Events;

namespace Domain.ControleAgricola
{
    /// <summary>
    /// Opens an empty input-application sheet for an application sent by the mobile app: the
    /// field's agricultural year and farm, the storage location and date of the application, and
    /// the user as author. The caller adds the application itself.
    /// </summary>
    public class FichaDeAplicacaoDeInsumosFactory
    {
        public FichaDeAplicacaoDeInsumosBO CriaFicha(string nomeDoAutor, LavouraBO lavoura, AplicacaoDeInsumoIncluida evento)
        {
            return CriaFicha(nomeDoAutor, lavoura, evento.IdLocalDeArmazenagem, evento.Data);
        }

        public FichaDeAplicacaoDeInsumosBO CriaFicha(string nomeDoAutor, LavouraBO lavoura, AplicacaoDeInsumoAlterada evento)
        {
            return CriaFicha(nomeDoAutor, lavoura, evento.IdLocalDeArmazenagem, evento.Data);
        }

        private FichaDeAplicacaoDeInsumosBO CriaFicha(string nomeDoAutor, LavouraBO lavoura, int idLocalDeArmazenagem, DateTime data)
        {
            return new FichaDeAplicacaoDeInsumosBO
            {
                DataAtualizacao = DateTime.Now,
                DataDaAplicacao = data,
                IdAnoAgricola = lavoura.IdAnoAgricola,
                IdFazenda = lavoura.IdFazenda,
                IdLocalDeArmazenagem = idLocalDeArmazenagem,
                NomeDoAutor = nomeDoAutor,
                Repositorio = lavoura.Repositorio
            };
        }
    }
}
