using System.Diagnostics;
using System;
using DataTransfer.DTO;
using Infra;
using DataTransfer;
using Constants;
using Constants.Enums;

namespace Domain.Evento
{
   /// <summary>
   /// A queued event; DataEHoraDoProcessamento stays null until the event has been processed.
   /// </summary>
   public class EventoBO : BasicBO
   {
      #region "Implements IEntidade"

      /// <summary> Backing field for property Id. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int bok;
   
      public override int Id
      {
         get => bok;
         set {
            if (bok == value) { return ; }
            bok = value;
            OnPropertyChanged(JsonLabels.Id);
         }
      } //Id

      /// <summary> Backing field for property TimeStamp. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte[] bol;
   
      public override byte[] TimeStamp
      {
         get => bol;
         set {
            // Equals on arrays compares references, so a new array with the same bytes still
            // counts as a change.
            if (Equals(bol, value)) { return ; }
            bol = value;
            OnPropertyChanged(JsonLabels.TimeStamp);
         }
      } //TimeStamp

      #endregion "Implements IEntidade"

      #region "Implements Mock Up"

      /// <summary> Backing field for property DataEHoraDaCriacao. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime bom;
   
      /// <summary> Backing field for property IdUsuario. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int bon;
   
      /// <summary> Backing field for property Origem. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string boo;
   
      /// <summary> Backing field for property IdOrigem. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int bop;
   
      /// <summary> Backing field for property Classe. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string boq;
   
      /// <summary> Backing field for property Dados. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string bor;
   
      /// <summary> Backing field for property DataEHoraDoProcessamento. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime? bot;

      #endregion "Implements Mock Up"

      #region "Constructors"

      #endregion "Constructors"

      #region "Properties"

      public DateTime DataEHoraDaCriacao
      {
         get => bom;
         set {
            if (DateTime.Equals(bom, value)) { return ; }
            bom = value;
            OnPropertyChanged(JsonLabels.DataEHoraDaCriacao);
         }
      } //DataEHoraDaCriacao

      public int IdUsuario
      {
         get => bon;
         set {
            if (bon == value) { return ; }
            bon = value;
            OnPropertyChanged(JsonLabels.IdUsuario);
         }
      } //IdUsuario

      public string Origem
      {
         get => boo;
         set {
            if (string.Equals(boo, value, StringComparison.Ordinal)) { return ; }
            boo = value;
            OnPropertyChanged(JsonLabels.Origem);
         }
      } //Origem

      public int IdOrigem
      {
         get => bop;
         set {
            if (bop == value) { return ; }
            bop = value;
            OnPropertyChanged(JsonLabels.IdOrigem);
         }
      } //IdOrigem

      public string Classe
      {
         get => boq;
         set {
            if (string.Equals(boq, value, StringComparison.Ordinal)) { return ; }
            boq = value;
            OnPropertyChanged(JsonLabels.Classe);
         }
      } //Classe

      public string Dados
      {
         get => bor;
         set {
            if (string.Equals(bor, value, StringComparison.Ordinal)) { return ; }
            bor = value;
            OnPropertyChanged(JsonLabels.Dados);
         }
      } //Dados

      public DateTime? DataEHoraDoProcessamento
      {
         get => bot;
         set {
            if (Nullable.Equals(bot, value)) { return ; }
            bot = value;
            OnPropertyChanged(JsonLabels.DataEHoraDoProcessamento);
         }
      } //DataEHoraDoProcessamento

   #endregion "Properties"

   } // EventoBO

} //Domain.Evento
