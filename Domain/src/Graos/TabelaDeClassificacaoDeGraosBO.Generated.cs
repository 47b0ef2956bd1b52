/*
 * Models a grain classification table as a tree of change-notifying objects: the table owns
 * Variavel items, and each Variavel owns Parametro and Deducao items. Adding a child subscribes
 * the child's handler to the parent's PropertyChanged and copies the parent's Id and repositorio
 * into it. Later "Id" or "Repositorio" notifications from the parent then flow down through
 * TabelaChanged and VariavelChanged. Atualiza rebuilds the whole tree from a
 * TabelaDeClassificacaoDeGraosDTO. It reuses existing child instances matched by Id, creates new
 * ones otherwise, and finally renumbers Sequencia in list order.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System;
using System.ComponentModel;
using DataTransfer.DTO;
using Infra;
using System.Linq;
using DataTransfer;
using Constants;
using Constants.Enums;

namespace Domain.Graos
{
   /// <summary> Database table representation: [TabelaDeClassificacaoDeGraos]. </summary>
   public class TabelaDeClassificacaoDeGraosBO : BasicBO
   {
      #region "Implements Mock Up"

      /// <summary> Backing field for property IdCultura. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idCultura;
   
      /// <summary> Backing field for property Nome. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nome;
   
      /// <summary> Backing field for property Ativa. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool ativa;
   
      /// <summary>
      /// The list is publicly mutable, but only AdicionaVariavel wires the child's handler and
      /// back-references; calling Add on the list directly skips that wiring.
      /// </summary>
      public List<Variavel> Variaveis { get; } = new List<Variavel>();

      #endregion "Implements Mock Up"

      #region "Constructors"

      #endregion "Constructors"

      #region "Properties"

      /// <summary>
      /// Like every setter here, assigning the current value is a no-op and raises no change
      /// notification through OnPropertyChanged.
      /// </summary>
      public int IdCultura
      {
         get => idCultura;
         set {
            if (idCultura == value) { return ; }
            idCultura = value;
            OnPropertyChanged(JsonLabels.IdCultura);
         }
      } //IdCultura

      public string Nome
      {
         get => nome;
         set {
            if (string.Equals(nome, value, StringComparison.Ordinal)) { return ; }
            nome = value;
            OnPropertyChanged(JsonLabels.Nome);
         }
      } //Nome

      public bool Ativa
      {
         get => ativa;
         set {
            if (ativa == value) { return ; }
            ativa = value;
            OnPropertyChanged(JsonLabels.Ativa);
         }
      } //Ativa

   #endregion "Properties"

   #region "Methods"

      /// <summary>
      /// The order matters for wiring: the variable is appended, then its TabelaChanged handler is
      /// subscribed, then it takes this table's current Id, repositorio and a back-reference
      /// through Tabela. Each call adds another subscription, so adding the same instance twice
      /// makes its handler run twice per notification.
      /// </summary>
      public void AdicionaVariavel(Variavel variavel)
      {
         Variaveis.Add(variavel);
         PropertyChanged += variavel.TabelaChanged;
         variavel.IdTabela = Id;
         variavel.Repositorio = repositorio;
         variavel.Tabela = this;
      }

      /// <summary>
      /// Adds the variables in enumeration order; an empty sequence changes nothing.
      /// </summary>
      public void AdicionaVariaveis(IEnumerable<Variavel> variaveis)
      {
         foreach (Variavel variavel in variaveis)
         {
            AdicionaVariavel(variavel);
         }
      }

      /// <summary>
      /// List.Remove returns false when the item is absent, and removing a handler that was never
      /// subscribed does nothing, so removing an unknown variable is silent. Any exception is
      /// swallowed. The removed variable keeps its IdTabela, repositorio and Tabela values.
      /// </summary>
      public void RemoveVariavel(Variavel variavel)
      {
         try
         {
            Variaveis.Remove(variavel);
            PropertyChanged -= variavel.TabelaChanged;
         }
         catch {}
      }

      public void RemoveVariaveis(IEnumerable<Variavel> variaveis)
      {
         foreach (Variavel variavel in variaveis)
         {
            RemoveVariavel(variavel);
         }
      }

      /// <summary>
      /// Applies the scalar fields first, then rebuilds Variaveis from the DTO. Current variables
      /// are indexed by Id before the list is cleared. A DTO entry whose Id matches keeps its
      /// existing instance and the handlers attached to it, and an unmatched Id gets a fresh
      /// Variavel. Variables that are absent from the DTO leave the list.
      /// </summary>
      public void Atualiza(TabelaDeClassificacaoDeGraosDTO tabelaDTO)
      {
         Ativa = tabelaDTO.Ativa;
         IdCultura = tabelaDTO.IdCultura;
         Nome = tabelaDTO.Nome;
         TimeStamp = tabelaDTO.TimeStamp;
         // ToDictionary throws ArgumentException if two current variables share an Id, and this
         // happens before any variable has been touched.
         Dictionary<int, Variavel> variaveisExistentes = Variaveis.ToDictionary(v => v.Id);
         Variaveis.Clear();
         foreach (var varDTO in tabelaDTO.Variaveis)
         {
            // If the DTO repeats an Id that already exists, both entries resolve to the same
            // instance, which is then added to the list twice.
            Variavel varNoBD = variaveisExistentes.ContainsKey(varDTO.Id)
                                   ? variaveisExistentes[varDTO.Id]
                                   : new Variavel();
            // Wiring happens before the fields are copied: AdicionaVariavel sets IdTabela to this
            // table's Id, and the next lines then overwrite it with the DTO's IdTabela.
            AdicionaVariavel(varNoBD);
            varNoBD.Id = varDTO.Id;
            varNoBD.IdTabela = varDTO.IdTabela;
            varNoBD.Nome = varDTO.Nome;
            // This Sequencia is temporary; renumeraVariaveis replaces it once every variable has
            // been rebuilt.
            varNoBD.Sequencia = varDTO.Sequencia;
            varNoBD.MetodoDeArredondamento = varDTO.MetodoDeArredondamento;
            varNoBD.DeduzirTolerancia = varDTO.DeduzirTolerancia;
            varNoBD.Tolerancia = varDTO.Tolerancia;
            varNoBD.ToleranciaConjunta = varDTO.ToleranciaConjunta;
            varNoBD.TimeStamp = varNoBD.TimeStamp;
            // Parameters and deductions are merged with the same match-by-Id pattern, scoped to
            // this one variable; duplicate Ids among its current parameters make ToDictionary
            // throw.
            Dictionary<int, Parametro> parametrosExistentes = varNoBD.Parametros.ToDictionary(p => p.Id);
            varNoBD.Parametros.Clear();
            foreach (var parametroDTO in varDTO.Parametros)
            {
               Parametro parametro = parametrosExistentes.ContainsKey(parametroDTO.Id)
                                         ? parametrosExistentes[parametroDTO.Id]
                                         : new Parametro();
               // AdicionaParametro sets IdVariavel from the variable's Id, which has already been
               // copied from the DTO; the DTO's own IdVariavel then overwrites it a few lines
               // later.
               varNoBD.AdicionaParametro(parametro);
               parametro.Desconto = parametroDTO.Desconto;
               parametro.Id = parametroDTO.Id;
               parametro.IdVariavel = parametroDTO.IdVariavel;
               parametro.Tolerancia = parametroDTO.Tolerancia;
            }
            Dictionary<int, Deducao> deducoesExistentes = varNoBD.Deducoes.ToDictionary(d => d.Id);
            varNoBD.Deducoes.Clear();
            foreach (var deducaoDTO in varDTO.Deducoes)
            {
               Deducao deducao = deducoesExistentes.ContainsKey(deducaoDTO.Id)
                                     ? deducoesExistentes[deducaoDTO.Id]
                                     : new Deducao();
               // As with parameters, wiring comes before the copy, so the DTO's IdVariavel
               // replaces the value that AdicionaDeducao set.
               varNoBD.AdicionaDeducao(deducao);
               deducao.Id = deducaoDTO.Id;
               deducao.IdVariavel = deducaoDTO.IdVariavel;
               deducao.IdVariavelDeducao = deducaoDTO.IdVariavelDeducao;
               deducao.NomeVariavel = deducaoDTO.NomeVariavel;
               deducao.NomeVariavelDeducao = deducaoDTO.NomeVariavelDeducao;
            }
         }
         // Runs after the loop so that numbering follows the DTO's list order rather than the
         // Sequencia values it carried.
         renumeraVariaveis();
      }

      /// <summary>
      /// Assigns 1, 2, 3 and so on in list order. For example, variables arriving with Sequencia 5,
      /// 2 and 9 end up as 1, 2 and 3. Only variables whose number actually changes raise a
      /// notification, and an empty list leaves nothing to do.
      /// </summary>
      private void renumeraVariaveis()
      {
         int seq = 0;
         foreach (Variavel variavel in Variaveis)
          {
             seq++;
             variavel.Sequencia = seq;
          }
      }


      #endregion "Methods"

      #region "Database Relationship Methods"


      #endregion "Database Relationship Methods"

      /// <summary>
      /// A classification variable inside a table. It is a child of the table through TabelaChanged
      /// and the parent of its Parametro and Deducao items, which it notifies through
      /// PropertyChanged.
      /// </summary>
      public class Variavel : BasicBO
      {
         /// <summary> Backing field for property IdTabela. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idTabela;

         /// <summary> Backing field for property Sequencia. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int sequencia;

         /// <summary> Backing field for property Nome. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nome;

         /// <summary> Backing field for property Tolerancia. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal tolerancia;

         /// <summary> Backing field for property MetodoDeArredondamento. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string metodoDeArredondamento;

         /// <summary> Backing field for property DeduzirTolerancia. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool deduzirTolerancia;

         /// <summary> Backing field for property ToleranciaConjunta. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool toleranciaConjunta;

         /// <summary> Backing field for property Tabela. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private TabelaDeClassificacaoDeGraosBO tabela;

         /// <summary>
         /// As with Variaveis, only AdicionaParametro and AdicionaDeducao wire the child; adding to
         /// these lists directly does not.
         /// </summary>
         public List<Parametro> Parametros { get; } = new List<Parametro>();

         public List<Deducao> Deducoes { get; } = new List<Deducao>();

         /// <summary>
         /// Getter-only override; the value comes from the base class.
         /// </summary>
         public override int Id
         {
            // Overriding only the getter keeps the inherited setter, which is what Atualiza uses
            // when it assigns Id.
            get => base.Id;
         } //Id

         public int IdTabela
         {
            get => idTabela;
            set {
               if (idTabela == value) { return ; }
               idTabela = value;
               OnPropertyChanged(JsonLabels.IdTabela);
            }
         } //IdTabela

         public int Sequencia
         {
            get => sequencia;
            set {
               if (sequencia == value) { return ; }
               sequencia = value;
               OnPropertyChanged(JsonLabels.Sequencia);
            }
         } //Sequencia

         public string Nome
         {
            get => nome;
            set {
               if (string.Equals(nome, value, StringComparison.Ordinal)) { return ; }
               nome = value;
               OnPropertyChanged(JsonLabels.Nome);
            }
         } //Nome

         public decimal Tolerancia
         {
            get => tolerancia;
            set {
               if (decimal.Equals(tolerancia, value)) { return ; }
               tolerancia = value;
               OnPropertyChanged(JsonLabels.Tolerancia);
            }
         } //Tolerancia

         public string MetodoDeArredondamento
         {
            get => metodoDeArredondamento;
            set {
               if (string.Equals(metodoDeArredondamento, value, StringComparison.Ordinal)) { return ; }
               metodoDeArredondamento = value;
               OnPropertyChanged(JsonLabels.MetodoDeArredondamento);
            }
         } //MetodoDeArredondamento

         public bool DeduzirTolerancia
         {
            get => deduzirTolerancia;
            set {
               if (deduzirTolerancia == value) { return ; }
               deduzirTolerancia = value;
               OnPropertyChanged(JsonLabels.DeduzirTolerancia);
            }
         } //DeduzirTolerancia

         public bool ToleranciaConjunta
         {
            get => toleranciaConjunta;
            set {
               if (toleranciaConjunta == value) { return ; }
               toleranciaConjunta = value;
               OnPropertyChanged(JsonLabels.ToleranciaConjunta);
            }
         } //ToleranciaConjunta

         public TabelaDeClassificacaoDeGraosBO Tabela
         {
            get => tabela;
            set {
               if (Equals(tabela, value)) { return ; }
               tabela = value;
               OnPropertyChanged(JsonLabels.Tabela);
            }
         } //Tabela

         /// <summary>
         /// Mirrors AdicionaVariavel: it appends, subscribes VariavelChanged, then copies this
         /// variable's Id and repositorio. Parametro has no back-reference property to set.
         /// </summary>
         public void AdicionaParametro(Parametro parametro)
         {
            Parametros.Add(parametro);
            PropertyChanged += parametro.VariavelChanged;
            parametro.IdVariavel = Id;
            parametro.Repositorio = repositorio;
         }

         /// <summary>
         /// Same wiring as AdicionaParametro, applied to a deduction.
         /// </summary>
         public void AdicionaDeducao(Deducao deducao)
         {
            Deducoes.Add(deducao);
            PropertyChanged += deducao.VariavelChanged;
            deducao.IdVariavel = Id;
            deducao.Repositorio = repositorio;
         }

         public void AdicionaParametros(IEnumerable<Parametro> parametros)
         {
            foreach (Parametro parametro in parametros)
            {
               AdicionaParametro(parametro);
            }
         }

         public void AdicionaDeducoes(IEnumerable<Deducao> deducoes)
         {
            foreach (Deducao deducao in deducoes)
            {
               AdicionaDeducao(deducao);
            }
         }

         /// <summary>
         /// Silent when the parameter is absent, and exceptions are swallowed; the parameter keeps
         /// its IdVariavel and repositorio.
         /// </summary>
         public void RemoveParametro(Parametro parametro)
         {
            try
            {
               Parametros.Remove(parametro);
               PropertyChanged -= parametro.VariavelChanged;
            }
            catch {}
         }

         public void RemoveDeducao(Deducao deducao)
         {
            try
            {
               Deducoes.Remove(deducao);
               PropertyChanged -= deducao.VariavelChanged;
            }
            catch {}
         }

         public void RemoveParametros(IEnumerable<Parametro> parametros)
         {
            foreach (Parametro parametro in parametros)
            {
               RemoveParametro(parametro);
            }
         }

         public void RemoveDeducoes(IEnumerable<Deducao> deducoes)
         {
            foreach (Deducao deducao in deducoes)
            {
               RemoveDeducao(deducao);
            }
         }

         /// <summary>
         /// Reacts only to notifications named exactly "Id" or "Repositorio" and ignores every
         /// other property name. The sender is cast with as, so a sender of any other type yields
         /// null and the member access throws NullReferenceException.
         /// </summary>
         public void TabelaChanged(object sender, PropertyChangedEventArgs e)
         {
            switch (e.PropertyName)
            {
               case "Id":
                  IdTabela = (sender as TabelaDeClassificacaoDeGraosBO).Id;
                  break;
               case "Repositorio":
                  // Writes repositorio directly rather than through Repositorio, so this step
                  // forwards no "Repositorio" notification to the variable's own parameters and
                  // deductions.
                  repositorio = (sender as TabelaDeClassificacaoDeGraosBO).Repositorio;
                  break;
            }
         }
      } // Variavel

      /// <summary>
      /// A parameter of a variable holding Tolerancia and Desconto; its IdVariavel follows the
      /// parent variable through VariavelChanged.
      /// </summary>
      public class Parametro : BasicBO
      {
         /// <summary> Backing field for property IdVariavel. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idVariavel;

         /// <summary> Backing field for property Tolerancia. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal tolerancia;

         /// <summary> Backing field for property Desconto. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal desconto;

         public int IdVariavel
         {
            get => idVariavel;
            set {
               if (idVariavel == value) { return ; }
               idVariavel = value;
               OnPropertyChanged(JsonLabels.IdVariavel);
            }
         } //IdVariavel

         public decimal Tolerancia
         {
            get => tolerancia;
            set {
               if (decimal.Equals(tolerancia, value)) { return ; }
               tolerancia = value;
               OnPropertyChanged(JsonLabels.Tolerancia);
            }
         } //Tolerancia

         public decimal Desconto
         {
            get => desconto;
            set {
               if (decimal.Equals(desconto, value)) { return ; }
               desconto = value;
               OnPropertyChanged(JsonLabels.Desconto);
            }
         } //Desconto

         /// <summary>
         /// Mirrors TabelaChanged one level down. "Id" refreshes IdVariavel from the sending
         /// Variavel and "Repositorio" copies its repository; a sender of another type makes the
         /// cast yield null and throw.
         /// </summary>
         public void VariavelChanged(object sender, PropertyChangedEventArgs e)
         {
            switch (e.PropertyName)
            {
               case "Id":
                  IdVariavel = (sender as Variavel).Id;
                  break;
               case "Repositorio":
                  repositorio = (sender as Variavel).Repositorio;
                  break;
            }
         }
      } // Parametro

      /// <summary>
      /// A deduction that links one variable to another through IdVariavelDeducao, storing both
      /// names as text; it tracks its parent the same way Parametro does.
      /// </summary>
      public class Deducao : BasicBO
      {
         /// <summary> Backing field for property IdVariavel. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idVariavel;

         /// <summary> Backing field for property IdVariavelDeducao. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idVariavelDeducao;

         /// <summary> Backing field for property NomeVariavel. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeVariavel;

         /// <summary> Backing field for property NomeVariavelDeducao. </summary> 
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeVariavelDeducao;

         public int IdVariavel
         {
            get => idVariavel;
            set {
               if (idVariavel == value) { return ; }
               idVariavel = value;
               OnPropertyChanged(JsonLabels.IdVariavel);
            }
         } //IdVariavel

         public int IdVariavelDeducao
         {
            get => idVariavelDeducao;
            set {
               if (idVariavelDeducao == value) { return ; }
               idVariavelDeducao = value;
               OnPropertyChanged(JsonLabels.IdVariavelDeducao);
            }
         } //IdVariavelDeducao

         public string NomeVariavel
         {
            get => nomeVariavel;
            set {
               if (string.Equals(nomeVariavel, value, StringComparison.Ordinal)) { return ; }
               nomeVariavel = value;
               OnPropertyChanged(JsonLabels.NomeVariavel);
            }
         } //NomeVariavel

         public string NomeVariavelDeducao
         {
            get => nomeVariavelDeducao;
            set {
               if (string.Equals(nomeVariavelDeducao, value, StringComparison.Ordinal)) { return ; }
               nomeVariavelDeducao = value;
               OnPropertyChanged(JsonLabels.NomeVariavelDeducao);
            }
         } //NomeVariavelDeducao

         /// <summary>
         /// Same handling as Parametro.VariavelChanged.
         /// </summary>
         public void VariavelChanged(object sender, PropertyChangedEventArgs e)
         {
            switch (e.PropertyName)
            {
               case "Id":
                  IdVariavel = (sender as Variavel).Id;
                  break;
               case "Repositorio":
                  repositorio = (sender as Variavel).Repositorio;
                  break;
            }
         }
      } // Deducao
   } // TabelaDeClassificacaoDeGraosBO

} //Domain.Graos
