/*
 * Declares the storage contract for ArquivoBO objects, keyed by integer ids, with single and batch
 * overloads of Salva.
 */
using System.Collections.Generic;
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IArquivoRepository
    {
        void Exclui(int idArquivo);
        List<ArquivoBO> Lista(IEnumerable<int> idsArquivos);
        void Salva(ArquivoBO arquivo);
        void Salva(IEnumerable<ArquivoBO> arquivos);
    }
}
