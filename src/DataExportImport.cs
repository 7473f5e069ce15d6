/*
 * Writes one acquisition session to a CSV file as a block of quoted key/value metadata rows, a
 * blank row, a header row, and then data rows resampled at a chosen rate from each channel's
 * stored samples. ExportAdqCSV takes the metadata from the Muestreo and the values from each
 * Canal, and ExportOptions sets the output rate and whether a time column leads each row. Channels
 * with no samples are left out of both the header and the data. After writing, the caller's
 * channel list is emptied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Security.Permissions;




using System.Globalization;
using CsvHelper;



namespace CSampler_Pro
{
    public class DataExportImport
    {

        /// <summary>
        /// Options for one export: sampling is the output rate in hertz, and time adds a leading
        /// column in seconds.
        /// </summary>
        public struct ExportOptions
        {
            public uint sampling;
            public bool time;
            public bool full_file;
        }

        public static void ExportAdqCSV(string fullname, Muestreo muestreo, List<Canal> channels, DataExportImport.ExportOptions options)
        {
            // An empty file name or a missing session returns without creating a file.
            if (fullname == "" || muestreo == null)
                return;

            using (StreamWriter writer = new StreamWriter(fullname))
            {
                // Invariant culture keeps the decimal separator a dot whatever the machine's
                // locale; each field is written with forced quoting.
                var csv = new CsvHelper.CsvWriter(writer, CultureInfo.InvariantCulture, false);
                csv.WriteField("Date", true); csv.WriteField(muestreo.getFechaHora(), true); csv.NextRecord();
                csv.WriteField("File", true); csv.WriteField(Path.GetFileName(muestreo.getArchivoPla()), true); csv.NextRecord();
                csv.WriteField("Driver", true); csv.WriteField(muestreo.getPiloto(), true); csv.NextRecord();
                csv.WriteField("Motor", true); csv.WriteField(muestreo.getMotor(), true); csv.NextRecord();
                csv.WriteField("Circuit", true); csv.WriteField(muestreo.getCircuito(), true); csv.NextRecord();
                csv.WriteField("Vehicle ID", true); csv.WriteField(muestreo.getVehiculoID(), true); csv.NextRecord();
                csv.WriteField("Vehicle", true); csv.WriteField(muestreo.getVehiculoDESC(), true); csv.NextRecord();
                csv.WriteField("Device Model", true); csv.WriteField(muestreo.getModEquipo(), true); csv.NextRecord();
                csv.WriteField("Device Serial Number", true); csv.WriteField(muestreo.getNroSerie(), true); csv.NextRecord();
                csv.WriteField("Device Firmware Version", true); csv.WriteField(muestreo.getVersFirmware(), true); csv.NextRecord();
                csv.WriteField("Session", true); csv.WriteField(muestreo.getSesion(), true); csv.NextRecord();
                csv.WriteField("Place", true); csv.WriteField(muestreo.getLugar(), true); csv.NextRecord();
                csv.WriteField("Event", true); csv.WriteField(muestreo.getEvento(), true); csv.NextRecord();
                csv.WriteField("Lap Number", true); csv.WriteField(muestreo.getNroVuelta().ToString(), true); csv.NextRecord();
                csv.WriteField("Duration", true); csv.WriteField(muestreo.getDuracionString(), true); csv.NextRecord();
                csv.WriteField("Sampling (Hz)", true); csv.WriteField(options.sampling.ToString(), true); csv.NextRecord();
                csv.WriteField("Comments", true); csv.WriteField(muestreo.getComentarios(), true); csv.NextRecord();

                // The empty record separates the metadata block from the data table.
                csv.NextRecord();


                if (options.time)
                    csv.WriteField("Time (s)", true);


                for (int z = 0; z < channels.Count; z++)
                {
                    Canal canal = channels[z];
                    // The same sample-count test is repeated in the data loop, so header and data
                    // columns stay aligned.
                    if (canal.getCantMuestras() > 0)
                    {
                        csv.WriteField(canal.getNombre() + " (" + canal.getUnidad() + ")", true);
                    }
                }
                csv.NextRecord();


                // datos
                if (channels.Count > 0)
                {
                    uint t;
                    // t counts milliseconds, so the step is 1000 / sampling with integer division:
                    // 100 Hz gives 10 ms, and 3 Hz truncates to 333 ms; sampling must not be zero.
                    uint intervalo = (1000 / options.sampling);
                    uint duracion = (uint)muestreo.getDuracionLong();
                    for (t = 0; t < duracion; t += intervalo)
                    {
                        if (options.time)
                        {
                            double tiempo = (double)t / (double)1000;
                            csv.WriteField(tiempo.ToString("F3"), true);
                        }
                        for (int z = 0; z < channels.Count; z++)
                        {
                            Canal canal = channels[z];
                            if (canal.getCantMuestras() > 0)
                            {
                                float s = 0;
                                // Maps the output time to the stored sample at or before it, with
                                // no interpolation: at t = 250 ms and 200 samples per second, idx
                                // = 250 * 200 / 1000 = 50.
                                uint idx = (t * (uint)canal.getMuestrasPorSeg()) / (uint)(1000);
                                // A channel shorter than the session repeats its last sample for
                                // the remaining rows.
                                if (idx >= canal.getCantMuestras()) {
                                    idx = canal.getCantMuestras() - 1; 
                                }
                                s = canal.getMuestra((int)idx);
                                csv.WriteField(s.ToString("0.####"), true);
                            }
                        }
                        csv.NextRecord();
                    }
                }


                writer.Close();
            }

            // Clearing the caller's list is a side effect, so the caller sees no channels after
            // the export.
            channels.Clear();
        }
    }
}
