/*
 * Converts between signed counts of milliseconds or microseconds and clock text with hours,
 * minutes and seconds separated by ':' and the fraction after ','. The formatters split the
 * magnitude by successive division and remainder and put one sign in front of the whole string.
 * The matching parsers read each field back by position and apply that sign to the total.
 * filasDeListView separately uses reflection to reach a non-public row control of a ListView.
 */
using System;
using Newtonsoft.Json;
using CsvHelper;

namespace CSampler_Pro {
    public class Herramientas {
        public Herramientas() {
        }
        ~Herramientas() {
        }

        /// <summary>
        /// The inner control in which Mono draws a ListView's rows and handles their mouse; null
        /// where there is no such control (Windows).
        /// </summary>
        public static System.Windows.Forms.Control filasDeListView(System.Windows.Forms.ListView lista) {
            // When the field does not exist, the null-conditional skips GetValue and null is
            // returned instead of an exception; a value that is not a Control also becomes null
            // through as.
            return typeof(System.Windows.Forms.ListView).GetField("item_control", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(lista) as System.Windows.Forms.Control;
        }
        
        /// <summary>
        /// Example: 3723004 gives 1 hour with 123004 left, then 2 minutes with 3004 left, then 3
        /// seconds and 4 ms, so "01:02:03,004"; -3723004 gives "-01:02:03,004".
        /// </summary>
        public string milisegs_a_tiempo(long tiempo) {
            bool negative = tiempo < 0;
            if (tiempo < 0)
                tiempo *= -1;

            string horas = (tiempo / 3600000).ToString();
            // PadLeft only widens, so 100 hours stay "100"; tiempo_a_milisegundos reads hours up
            // to the first colon and accepts that width.
            horas = horas.PadLeft(2, '0');
            long tiempoResidual = tiempo%3600000;

            string minutos = (tiempoResidual/ 60000).ToString();
            minutos = minutos.PadLeft(2, '0');
            tiempoResidual = tiempoResidual % 60000;

            string segundos = (tiempoResidual/1000).ToString();
            segundos = segundos.PadLeft(2, '0');
            tiempoResidual = tiempoResidual%1000;

            string milisegundos = tiempoResidual.ToString();
            milisegundos = milisegundos.PadLeft(3, '0');
            if (negative) return "-" + horas + ":" + minutos + ":" + segundos + "," + milisegundos;
            return horas + ":" + minutos + ":" + segundos + "," + milisegundos;
        }

        /// <summary>
        /// Hours are read up to the first ':'. Minutes are the two characters after that colon,
        /// seconds the two after the last ':', and milliseconds the three after the last ','. Text
        /// with no ':' makes Substring throw. A leading '-' makes the whole time negative.
        /// </summary>
        public long tiempo_a_milisegundos(string tiempoString) {
            long signo = tiempoString.StartsWith("-") ? -1 : 1;
            // The '-' is trimmed from the hours text so that the sign is applied once, to the
            // total, as the formatter writes it.
            long horas = long.Parse(tiempoString.Substring(0, tiempoString.IndexOf(':')).TrimStart('-'));
            long minutos = long.Parse(tiempoString.Substring(tiempoString.IndexOf(':') + 1, 2));
            long segundos = long.Parse(tiempoString.Substring(tiempoString.LastIndexOf(':') + 1, 2));
            long milisegundos = long.Parse(tiempoString.Substring(tiempoString.LastIndexOf(',') + 1, 3));
            // For "-01:02:03,004": hours 1, minutes 2, seconds 3, fraction 4, giving -(3600000 +
            // 120000 + 3000 + 4) = -3723004.
            return signo * (horas * 3600000 + minutos * 60000 + segundos * 1000 + milisegundos);
        }

        /// <summary>
        /// Same layout as milisegs_a_tiempo but with a six-digit fraction: 3723000004 becomes
        /// "01:02:03,000004".
        /// </summary>
        public string microsegs_a_tiempo(long tiempo) {
            // As in milisegs_a_tiempo, the sign is prefixed once to the whole string.
            bool negative = tiempo < 0;
            if (tiempo < 0)
                tiempo *= -1;

            string horas = (tiempo/3600000000).ToString();
            horas = horas.PadLeft(2, '0');
            long tiempoResidual = tiempo % 3600000000;

            string minutos = (tiempoResidual / 60000000).ToString();
            minutos = minutos.PadLeft(2, '0');
            tiempoResidual = tiempoResidual % 60000000;

            string segundos = (tiempoResidual / 1000000).ToString();
            segundos = segundos.PadLeft(2, '0');
            tiempoResidual = tiempoResidual % 1000000;
            
            string microsegundos = tiempoResidual.ToString();
            microsegundos = microsegundos.PadLeft(6, '0');

            if (negative) return "-" + horas + ":" + minutos + ":" + segundos + "," + microsegundos;
            return horas + ":" + minutos + ":" + segundos + "," + microsegundos;
        }

        public long tiempo_a_microsegundos(string tiempoString) {
            long signo = tiempoString.StartsWith("-") ? -1 : 1;
            long horas = long.Parse(tiempoString.Substring(0, tiempoString.IndexOf(':')).TrimStart('-'));
            long minutos = long.Parse(tiempoString.Substring(tiempoString.IndexOf(':') + 1, 2));
            long segundos = long.Parse(tiempoString.Substring(tiempoString.LastIndexOf(':') + 1, 2));
            // The fraction must have six digits: in "00:00:01,500" only three follow the comma, so
            // Substring(9, 6) runs past the end and throws instead of reading 500000.
            long microsegundos = long.Parse(tiempoString.Substring(tiempoString.LastIndexOf(',') + 1, 6));
            return signo * (horas * 3600000 * 1000 + minutos * 60000 * 1000 + segundos * 1000 * 1000 + microsegundos);
        }

        public string metros_a_distancia(float metros) {
            return "";
        }
    }
}
