using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Domain.interfaces;


namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// Budget header plus a tree of verbas that is up to four levels deep. Each verba follows the
    /// budget's property changes through the handler attached in AdicionaVerba.
    /// </summary>
    public class BudgetBO : BasicBO
    {
        public int Numero { get; set; }

        public int Versao { get; set; }

        public string Titulo { get; set; }

        public int IdAnoAgricola { get; set; }

        /// <summary>
        /// Set only by Atualiza, which stores the DTO's own list reference, so changes to either
        /// list show in both. It is null until Atualiza runs.
        /// </summary>
        public List<int> IdsEmpresas { get; private set; }

        public List<int> IdsUnidadesDeNegocio { get; private set; }

        /// <summary>
        /// Top-level verbas. The list is created in the constructor and never replaced, and
        /// children hang off each verba's VerbasSubordinadas.
        /// </summary>
        public List<Verba> Verbas { get; }

        /// <summary>
        /// Verbas finais
        /// </summary>
        public List<Verba> VerbasAnaliticas
        {
            get
            {
                // Builds a new list on each call from the fourth level only: top verba, then
                // child, then grandchild, then the grandchild's children. A shallower verba with
                // no children adds nothing, so a tree only three levels deep yields an empty list.
                var lista = new List<Verba>();

                foreach (var verbaMae in Verbas)
                {
                    foreach (var verbaSuperSuper in verbaMae.VerbasSubordinadas)
                    {
                        foreach (var verbaSuper in verbaSuperSuper.VerbasSubordinadas)
                        {
                            lista.AddRange(verbaSuper.VerbasSubordinadas);
                        }
                    }
                }

                return lista;
            }
        }

        public BudgetBO()
        {
            Verbas = new List<Verba>();
        }

        /// <summary>
        /// Copies the header fields and builds the verba tree from the DTO. Existing verbas are not
        /// cleared, so calling this twice on one instance appends a second copy of the tree. DTO
        /// levels below the fourth are not read.
        /// </summary>
        public void Atualiza(BudgetDTO budgetDTO)
        {
            Id = budgetDTO.Id;
            TimeStamp = budgetDTO.TimeStamp;

            Numero = budgetDTO.Numero;
            Versao = budgetDTO.Versao;
            Titulo = budgetDTO.Titulo;
            IdAnoAgricola = budgetDTO.IdAnoAgricola;
            IdsEmpresas = budgetDTO.IdsEmpresas;
            IdsUnidadesDeNegocio = budgetDTO.IdsUnidadesDeNegocio;

            foreach (var verbaMaeDTO in budgetDTO.Verbas)
            {
                // Each verba is created and subscribed through AdicionaVerba before its own values
                // are copied. Later budget Id changes therefore reach it as well.
                var verbaMae = AdicionaVerba(null);
                verbaMae.Atualiza(verbaMaeDTO);

                foreach (var verbaSuperSuperDTO in verbaMaeDTO.VerbasSubordinadas)
                {
                    var verbaSuperSuper = AdicionaVerba(verbaMae);
                    verbaSuperSuper.Atualiza(verbaSuperSuperDTO);

                    foreach (var verbaSuperDTO in verbaSuperSuperDTO.VerbasSubordinadas)
                    {
                        var verbaSuper = AdicionaVerba(verbaSuperSuper);
                        verbaSuper.Atualiza(verbaSuperDTO);

                        foreach (var verbaDTO in verbaSuperDTO.VerbasSubordinadas)
                        {
                            var verba = AdicionaVerba(verbaSuper);
                            verba.Atualiza(verbaDTO);
                        }
                    }
                }
            }
        }

        public Verba AdicionaVerba(Verba verbaMae)
        {
            var verba = new Verba();

            // A null parent places the verba at the top level. Otherwise it becomes a child of the
            // given verba.
            if (verbaMae == null)
            {
                Verbas.Add(verba);
            }
            else
            {
                verbaMae.VerbasSubordinadas.Add(verba);
            }

            // Every verba, at any depth, listens to the budget itself, so an Id or Repositorio
            // change reaches all of them without walking the tree. The handler is never detached.
            PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(verba.BudgetChanged);

            return verba;
        }

        public void Valida()
        {
            // Gathers every failed check before throwing, so the caller sees all messages at once.
            // For example, IdAnoAgricola 0 with Titulo "  " gives one exception holding two lines.
            var m = new StringBuilder();

            if (IdAnoAgricola == 0)
            {
                m.AppendLine("Ano não informado!");
            }

            // A title made only of spaces counts as missing.
            if (Titulo == null || Titulo.Trim().Length == 0)
            {
                m.AppendLine("Título não informado!");
            }

            if (m.Length > 0) { throw new Exception(m.ToString()); }
        }

        public class Verba : BasicBO
        {
            private int idBudget;

            public int IdBudget
            {
                get
                {
                    return idBudget;
                }
                set
                {
                    // Returns before notify when the value is unchanged, so repeated assignments
                    // from BudgetChanged raise no further notification.
                    if (idBudget == value) { return; }
                    idBudget = value;

                    notify("IdBudget");
                }
            }

            public int IdConta { get; set; }

            public decimal ValorInicial { get; set; }

            public decimal Valor01 { get; set; }

            public decimal Valor02 { get; set; }

            public decimal Valor03 { get; set; }

            public decimal Valor04 { get; set; }

            public decimal Valor05 { get; set; }

            public decimal Valor06 { get; set; }

            public decimal Valor07 { get; set; }

            public decimal Valor08 { get; set; }

            public decimal Valor09 { get; set; }

            public decimal Valor10 { get; set; }

            public decimal Valor11 { get; set; }

            public decimal Valor12 { get; set; }

            /// <summary>
            /// Copied as given from the DTO. It is not summed from ValorInicial or the monthly
            /// values here.
            /// </summary>
            public decimal ValorTotal { get; set; }

            public Verba()
            {
                VerbasSubordinadas = new List<Verba>();
            }

            /// <summary>
            /// Copies this DTO node's own fields only. Its children are added by BudgetBO.Atualiza.
            /// </summary>
            public void Atualiza(BudgetDTO.Verba verbaDTO)
            {
                Id = verbaDTO.Id;
                TimeStamp = verbaDTO.TimeStamp;

                IdBudget = verbaDTO.IdBudget;
                IdConta = verbaDTO.IdConta;
                ValorInicial = verbaDTO.ValorInicial;
                Valor01 = verbaDTO.Valor01;
                Valor02 = verbaDTO.Valor02;
                Valor03 = verbaDTO.Valor03;
                Valor04 = verbaDTO.Valor04;
                Valor05 = verbaDTO.Valor05;
                Valor06 = verbaDTO.Valor06;
                Valor07 = verbaDTO.Valor07;
                Valor08 = verbaDTO.Valor08;
                Valor09 = verbaDTO.Valor09;
                Valor10 = verbaDTO.Valor10;
                Valor11 = verbaDTO.Valor11;
                Valor12 = verbaDTO.Valor12;
                ValorTotal = verbaDTO.ValorTotal;
            }

            /// <summary>
            /// Mirrors Id and TimeStamp from the sender by reflection and ignores any other
            /// property name. Any failure, such as a sender without that property or a value of
            /// another type, is swallowed and leaves the field as it was.
            /// </summary>
            public void EntityChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                try
                {
                    switch (e.PropertyName)
                    {
                        case "Id":
                            Id = (int)sender.GetType().GetProperty("Id").GetValue(sender, null);
                            break;

                        case "TimeStamp":
                            TimeStamp = (byte[])sender.GetType().GetProperty("TimeStamp").GetValue(sender, null);
                            break;

                        default:
                            break;
                    }
                }
                catch (System.Exception)
                {
                }
            }

            /// <summary>
            /// The handler attached by AdicionaVerba. A budget Id becomes this verba's IdBudget,
            /// and the budget's Repositorio is copied over. Failures are swallowed as in
            /// EntityChanged.
            /// </summary>
            public void BudgetChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                try
                {
                    switch (e.PropertyName)
                    {
                        case "Id":
                            IdBudget = (int)sender.GetType().GetProperty("Id").GetValue(sender, null);
                            break;

                        case "Repositorio":
                            Repositorio = (IRepositorio)sender.GetType().GetProperty("Repositorio").GetValue(sender, null);
                            break;

                        default:
                            break;
                    }
                }
                catch (System.Exception)
                {
                }
            }

            /// <summary>
            /// Set once in the constructor, so it is never null. Atualiza and VerbasAnaliticas read
            /// at most four levels of it.
            /// </summary>
            public List<Verba> VerbasSubordinadas { get; }
        }
    }
}
