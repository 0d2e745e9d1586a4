/*
 * Advances a running read position by the length of each incoming byte array. It reads the
 * previous "CurrentPosition" value, treating a missing one as 0, adds data.Length, and stores the
 * sum back under "CurrentPosition". When WritePositionToFile is set, the new position also
 * replaces the first line of a position file and any other lines are kept. Read and write errors
 * on that file are logged.
 */
namespace Vellalor.Activity.Common.Activities
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Linq;
    using Vellalor.digiTICKET.Utilities;

    public class VolatileFileReadPositionAdvancing : Activity<VolatileFileReadPositionAdvancingDef>
    {
        public VolatileFileReadPositionAdvancing(VolatileFileReadPositionAdvancingDef activityAdvancingDef)
            : base(activityAdvancingDef)
        { }

        protected override void OnInvoke()
        {
            byte[] data;
            if (TryGetSourceValue("InputData", out data))
            {
                // Starts at 0, so the first run stores just the data length. With a stored 100 and
                // a 50-byte input, the new position is 150.
                int currentPosition = 0;
				try
                {
                    TryGetTargetValue("CurrentPosition", ref currentPosition);

				}
				catch (Exception e)
				{
					// A missing "CurrentPosition" key is expected on the first run and is
					// recognised only by this exact message text. Any other exception goes to
					// ExceptionHandler. Either way, the finally block still advances and stores
					// the position.
					if (!e.Message.Equals("Key not found for \"CurrentPosition\""))
						ExceptionHandler.Handle(e);
				}
                finally
                {                    
					int newPosition = currentPosition + data.Length;

                    AddPositionToRepository(newPosition);
                    Log.Add(String.Format("PositionAdvancing --- writing position: {0}", newPosition), LogMessageType.Debug);

                    if (Def.WritePositionToFile)
                    {
                        // The fixed file name is appended to the configured directory with a
                        // backslash separator.
                        var positionFile = Def.PositionFileLocation + @"\M2Mstore.Dat";
                        var files = new List<string>();
                        if (File.Exists(positionFile))
                        {
                            try
                            {
                                // If reading fails, the error is logged and files stays empty, so
                                // the write below leaves the file holding only the new position.
                                files = File.ReadAllLines(positionFile).ToList();
                            }
                            catch (Exception e)
                            {
                                Log.Add(e, String.Format("Unable to read data from {0} \n file may be locked or the data unavailable.", positionFile), LogMessageType.Error);
                            }
                        }
                        else
                        {
                            // File does not exist, make sure its directory does
                            Directory.CreateDirectory(Def.PositionFileLocation);
                        }
                        // Only the first line is replaced. For example, the lines "150" and "x"
                        // become "200" and "x" after a 50-byte input.
                        if (files.Any())
                        {
                            files[0] = newPosition.ToString();
                        }
                        else
                        {
                            files.Add(newPosition.ToString());
                        }

                        try
                        {
                            File.WriteAllLines(positionFile, files);
                        }
                        catch (Exception e)
                        {
                            Log.Add(e, String.Format("Unable to write data to {0} \n The file may be locked or unavailable.", positionFile), LogMessageType.Error);
                            // A write failure is logged and reported through OnCompleted(e), then
                            // execution carries on to OnCompleted() below.
                            OnCompleted(e);
                        }

                    }
                }
            }
            // Also reached when "InputData" is absent, with no position changed.
            OnCompleted();
        }

        private void AddPositionToRepository(int position)
        {
            SetTargetValue("CurrentPosition", position);
        }
    }
}
