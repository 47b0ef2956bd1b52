/*
 * Runs the stock-card recalculation for every configured database on a timer, first five minutes
 * after Inicializa and then every minute.
 */
using DataAccess.Context;
using DataAccess.Repository;
using System;
using System.Threading;

namespace BusinessObjects.service {
    public class SaldoDeEstoqueService {
        private Timer timer;
        private TimerCallback callback;
        /// <summary>
        /// Set while a pass runs, so timer ticks that arrive during a long pass return at once
        /// instead of starting a second pass.
        /// </summary>
        private bool emExecucao = false;

        public void Inicializa() {
            // Disposing the old timer lets Inicializa be called again without leaving a second
            // timer running.
            if (timer != null)
                timer.Dispose();

            var timeSpan = new TimeSpan(0, 1, 0);
            var dueTime = new TimeSpan(0, 5, 0);

            callback = Executa;

            timer = new Timer(callback, null, dueTime, timeSpan);
        }

        public void Executa(object stateInfo) {
            if (emExecucao)
                return;
            
            // Databases are processed one after another, each in its own sessionless unit of work.
            foreach (var databaseName in AppDataContext.Parameters.DatabaseNames) {
                try
                {
                    emExecucao = true;

                    WorkingUnit.InitWithoutSession(databaseName);

                    new RecalculadorDeFichaDeEstoque().Recalcula();

                    WorkingUnit.FinalizeWork();
                }
                catch (Exception)
                {
                    // A failure in one database is swallowed after its unit of work is closed, so
                    // the loop moves on to the next database.
                    WorkingUnit.FinalizeWork();
                }
            }
            emExecucao = false;
        }
    }
}
