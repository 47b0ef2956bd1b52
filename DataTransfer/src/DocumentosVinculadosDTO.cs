/*
 * Lists stored files, each with name, extension, size, filing time, document type, user name and
 * comments. Itens has no initialiser, so it stays null until a caller assigns a list, and items
 * cannot be added before that.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class DocumentosVinculadosDTO
    {
        public List<Item> Itens { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public string Extensao { get; set; }
            public int Tamanho { get; set; }
            public DateTime ArquivadoEm { get; set; }
            public string NomeTipoDeDocumento { get; set; }
            public string NomeDoUsuario { get; set; }
            public string Comentarios { get; set; }
        }
    }
}
