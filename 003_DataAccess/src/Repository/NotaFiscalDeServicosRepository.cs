using DataAccess.Entity;
using Domain.Servicos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class NotaFiscalDeServicosRepository : RepositoryBase, INotaFiscalDeServicosRepository
    {
        public NotaFiscalDeServicosBO ConsultaNota(int id)
        {
            throw new NotImplementedException();
        }

        public int ConsultaUltimoNumeroDeNota(int idEmpresa, string serie)
        {
            throw new NotImplementedException();
        }

        public List<NotaFiscalDeServicosBO> ListaNotas(IEnumerable<int> idsBrirenixNotas)
        {
            throw new NotImplementedException();
        }

        public void Salva(NotaFiscalDeServicosBO notaBO)
        {
            throw new NotImplementedException();
        }
    }
}
