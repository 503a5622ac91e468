using System;
using System.Diagnostics;

namespace Model
{
    /// <summary>
    /// Helper class for calculating the progress for the firmware update process.
    /// </summary>
    internal class FirmwareUpdateProgressHelper
    {
        #region ProgressPhaseEstimatedDurations

        // Preparing phase ~9s. Setting up services, preparing certificate, preparing for DFU
        private const int PreparingEstimatedDuration = 9;

        // Completing phase ~19s. Writes all images (non-seriously)
        private const int CompletingEstimatedDuration = 19;

        // Loading phase absolute minimum the amount of time it takes to load a firmware to the hearing instrument. The number of seconds might increase depending on the size of the firmware.
        private const int WritingMinimumDuration = 6;

        // Rebooting phase ~12s. The time it takes for a hearing instrument to reboot and connect with a new firmware
        private const int RebootingEstimatedDuration = 12;
        #endregion

        #region FirmwareWriteTimeApproximation
        /// <summary>
        /// Bytes written before the phasetime starts counting
        /// </summary>
        private const int MinimumNbOfBytesToWrite = 3000;

        // All average bytes per seconds written, based n multiple RnD tests:
        private const int AverageBytesPerSecondWritten = 945;
        #endregion

        #region Private Variables

        #region Delegates 

        /// <summary>
        /// A delegate to be for notifying the the firmware updet has progressed
        /// </summary>
        /// <param name="firmwareUpdateProgress">The latest firmware update progress</param>
        public delegate void ProgressChanged(FirmwareUpdateProgress firmwareUpdateProgress);
        #endregion

        private Stopwatch totalTimeStopWatch = new Stopwatch();
        /// <summary>
        /// Restarted only when the WritingCertificate phase begins. Its elapsed time divided by the
        /// bytes written gives the seconds-per-byte rate used for the remaining bytes.
        /// </summary>
        private Stopwatch writingTimeStopWatch = new Stopwatch();

        private int writingEstimatedDuration;
        private int totalEstimatedDuration;

        /// <summary>
        /// Before Prepare the progress reads as Idle, 100% and 0 seconds left.
        /// </summary>
        private FirmwareUpdateProgress firmwareUpdateProgress = new FirmwareUpdateProgress(FirmwareUpdateManagerFirmwareUpdatePhase.Idle, 1.0, 0);

        /// <summary>
        /// The four weights split 0..1 between the phases. Each phase offset is the sum of the
        /// weights before it.
        /// </summary>
        private double preparingPhaseWeight;
        private double writingPhaseWeight;
        private double completingPhaseWeight;
        private double rebootingPhaseWeight;
        #endregion

        #region Public Events
        public event FirmwareUpdateProgressHelper.ProgressChanged OnProgressChanged;
        #endregion

        #region Public Methods 

        /// <summary>
        /// Calculated the estimated total FW update progress duration, as well as all the phase weights before starting the process
        /// </summary>
        /// <param name="totalNbOfBytesToWrite">The total amount of bytes to be writting to the HI</param>
        public void Prepare(int totalNbOfBytesToWrite)
        {
            // Calculate estimated writing durations
            writingEstimatedDuration = CalculateWritingEstimatedDuration(totalNbOfBytesToWrite);
            // Example: 12450 bytes gives a writing estimate of (12450-3000)/945+6 = 16s, so the
            // total is 9+16+19+12 = 56s. The total is at least 46s, so the divisions below never
            // divide by zero.
            totalEstimatedDuration = PreparingEstimatedDuration + writingEstimatedDuration + CompletingEstimatedDuration + RebootingEstimatedDuration;

            // Calculate phase weights
            //Ordered from longest to shortest, to ensure the weights don't add largter then 1, if approximated with 2 decimales
            preparingPhaseWeight = System.Math.Round((double)PreparingEstimatedDuration / (double)totalEstimatedDuration, 2);
            writingPhaseWeight = System.Math.Round((double)writingEstimatedDuration / (double)totalEstimatedDuration, 2);
            completingPhaseWeight = System.Math.Round((double)CompletingEstimatedDuration / (double)totalEstimatedDuration, 2);
            // Rebooting takes whatever is left, so the four weights sum to 1. With 56s, 9/56,
            // 16/56 and 19/56 round to 0.16, 0.29 and 0.34, leaving 0.21. The offsets become 0,
            // 0.16, 0.45 and 0.79.
            rebootingPhaseWeight = 1.0 - preparingPhaseWeight - writingPhaseWeight - completingPhaseWeight;

            // Reset the progress
            ResetProgress();
        }


        /// <summary>
        /// Set the current firmware update phase
        /// </summary>
        /// <param name="firmwareUpdatePhase">The firmware update phase</param>
        /// <param name="updateProgress">Indicates whether the firmware update progress should be updated.</param>
        public void SetFirmwareUpdatePhase(FirmwareUpdateManagerFirmwareUpdatePhase firmwareUpdatePhase, bool updateProgress = true)
        {
            // Update phase
            var newFirmwareUpdateProgress = FirmwareUpdateProgress;
            // The property returns a struct copy, so the change is made on the copy and assigned
            // back through the setter, which raises OnProgressChanged.
            newFirmwareUpdateProgress.Phase = firmwareUpdatePhase;
            // Update FirmwareUpdateProgress property
            FirmwareUpdateProgress = newFirmwareUpdateProgress;

            if (firmwareUpdatePhase == FirmwareUpdateManagerFirmwareUpdatePhase.WritingCertificate)
            {
                // Only this phase restarts the writing stopwatch, so the writing rate is measured
                // from the start of certificate writing.
                writingTimeStopWatch.Restart();
            }

            // If phase is idle, set progress to 1.0
            if (firmwareUpdatePhase == FirmwareUpdateManagerFirmwareUpdatePhase.Idle && updateProgress)
            {
                // Idle means 100% and 0s left. With updateProgress false, only the phase changes.
                UpdateProgress(1.0, 0);
            }
        }


        /// <summary>
        /// Updates the progress of the Preparing phase.
        /// </summary>
        /// <param name="preparingPercentageCompleted">Percentage of the Preparing phase that has been completed</param>
        public void UpdatePreparingPhaseProgress(double preparingPercentageCompleted)
        {
            // Expects a fraction 0..1 of this phase. With the 56s example, 0.5 gives 0.08 overall
            // and 56 - Math.Round(4.5) = 52s, because Math.Round rounds halves to even.
            UpdateProgress(PreparingPhaseOffset + preparingPhaseWeight * preparingPercentageCompleted, totalEstimatedDuration - (int)System.Math.Round(PreparingEstimatedDuration * preparingPercentageCompleted, 0));
        }


        /// <summary>
        /// Updates the progress of the Writing phase.
        /// </summary>
        /// <param name="nbOfBlocksWritten">Number of blocks written</param>
        /// <param name="totalNbOfBlocksToWrite">Total number of blocks to write</param>
        /// <param name="totalNbOfBytesWritten">Total number of bytes written</param>
        /// <param name="totalNbOfBytesToWrite">Total number of bytes to write</param>
        public void UpdateWritingPhaseProgress(int nbOfBlocksWritten, int totalNbOfBlocksToWrite, int totalNbOfBytesWritten, int totalNbOfBytesToWrite)
        {
            // Calculate the time expected to write remaining bytes based on the elapsed time for the bytes already written
            var timeRemainingUntilLastBytesStartsToSend = (int)System.Math.Round((writingTimeStopWatch.ElapsedMilliseconds / 1000.0 / totalNbOfBytesWritten) * (totalNbOfBytesToWrite - totalNbOfBytesWritten), 0);

            // Calculate total time remaining to complete after last bytes starts to send
            int totalTimeRemainingToCompleteAfterLastBytes = timeRemainingUntilLastBytesStartsToSend + CompletingEstimatedDuration + RebootingEstimatedDuration;

            // Bound total time remaing to previous progress (talking into acount total nb of bytes to be written did not remain the same)
            var estimatedTimeToComplete = Math.Min(Math.Max(totalTimeRemainingToCompleteAfterLastBytes, FirmwareUpdateProgress.EstimatedTimeToComplete - 5), FirmwareUpdateProgress.EstimatedTimeToComplete - 1);

            // The time estimate above always falls by 1 to 5 seconds per call. With 40s shown, a
            // raw 30s becomes 35s and a raw 45s becomes 39s. The percentage is the fraction of
            // bytes written times the writing weight, plus the writing offset.
            UpdateProgress(WritingPhaseOffset + (double)totalNbOfBytesWritten / (double)totalNbOfBytesToWrite * writingPhaseWeight, estimatedTimeToComplete);
        }


        /// <summary>
        /// Updates the progress of the Completing phase.
        /// </summary>
        public void UpdateCompletingPhaseProgress()
        {
            // Progress increment of one tenth of the completing phase
            var progressIncrement = completingPhaseWeight / 10.0;

            // If the progress is less then the rebooting phase offest, add the next progress chunk, else leave the progress
            if (FirmwareUpdateProgress.PercentageCompleted + progressIncrement < RebootingPhaseOffset)
            {
                // Each call adds one tenth of the completing weight and stops before the rebooting
                // offset, so this phase never enters the rebooting range. The stored value is
                // rounded to two decimals, so the steps drift slightly from exact tenths.
                var estimatedProgress = (double)(FirmwareUpdateProgress.PercentageCompleted + progressIncrement);

                // The share of the completing phase left, times 19s. Example with weight 0.34 from
                // offset 0.45: a step to 0.484 leaves (0.34-0.034)/0.34*19 = 17.1, which gives
                // 17s, plus 12s for rebooting = 29s.
                var timeRemainingForCompletingPhase = (int)System.Math.Round((completingPhaseWeight - (estimatedProgress - CompletingPhaseOffset)) / completingPhaseWeight * CompletingEstimatedDuration, 0);
                UpdateProgress(estimatedProgress, timeRemainingForCompletingPhase + RebootingEstimatedDuration);
            }
        }


        /// <summary>
        /// Updates the progress of the Rebooting phase.
        /// </summary>
        /// <param name="connectingPercentageComplete">Percentage of the Connecting phase that has been completed</param>
        public void UpdateRebootingPhaseProgress(double connectingPercentageComplete)
        {
            // Estimate total time remaining of FU based on current phase progress
            var estimatedTimeRemainingToComplete = (int)System.Math.Round((1 - connectingPercentageComplete) * RebootingEstimatedDuration, 0);
            // Example with weight 0.21 and offset 0.79: a fraction of 0.4 gives 0.874, stored as
            // 0.87, and Math.Round(7.2) = 7s left.
            UpdateProgress(RebootingPhaseOffset + connectingPercentageComplete * rebootingPhaseWeight, estimatedTimeRemainingToComplete);
        }
        #endregion

        #region Private Methods 

        /// <summary>
        /// Formats the total elapsed time of the Firmware Update
        /// </summary>
        private void LogTotalTimeAndProgress()
        {
            TimeSpan time = new TimeSpan(0, 0, 0, 0, (int)totalTimeStopWatch.ElapsedMilliseconds);
            time.ToString(@"mm\:ss\.fff");
        }


        /// <summary>
        /// Calculates the estimated total time it takes to write certificate and firmware to the hearing instrument, base on the total size in bytes.
        /// </summary>
        /// <param name="totalNbOfBytesToWrite">The total amount of bytes to be writting to the Hearing instrument</param>
        /// <returns>The estimated total time it takes to write certificate and firmware to the hearing instrument</returns>
        private int CalculateWritingEstimatedDuration(int totalNbOfBytesToWrite)
        {
            // Uses integer division. 3000 bytes or fewer give the 6s minimum, and each full 945
            // bytes beyond that adds a second. A partial second is dropped, so 3944 bytes still
            // give 6s.
            return (Math.Max(totalNbOfBytesToWrite, MinimumNbOfBytesToWrite) - MinimumNbOfBytesToWrite) / AverageBytesPerSecondWritten + WritingMinimumDuration;
        }


        /// <summary>
        /// Resets the Firmware Update to 0% progress
        /// </summary>
        private void ResetProgress()
        {
            totalTimeStopWatch.Restart();
            // Assigned directly rather than through UpdateProgress, because UpdateProgress never
            // lets the percentage drop and a reset must return to 0.
            FirmwareUpdateProgress = new FirmwareUpdateProgress { Phase = FirmwareUpdateManagerFirmwareUpdatePhase.Initialising, PercentageCompleted = 0, EstimatedTimeToComplete = totalEstimatedDuration };
        }


        /// <summary>
        /// Updates the Firmware Update progress.
        /// </summary>
        /// <param name="percentageCompleted">Percentage of the Firmware Update that has been completed</param>
        /// <param name="estimatedTimeToComplete">Estimated time to complete the Firmware Update</param>
        private void UpdateProgress(double percentageCompleted, int estimatedTimeToComplete)
        {
            // The percentage is kept to two decimals, then clamped to 0..1.
            percentageCompleted = Math.Round(percentageCompleted, 2);

            if (percentageCompleted < 0)
            {
                percentageCompleted = 0;
            }
            if (percentageCompleted > 1)
            {
                percentageCompleted = 1;
            }

            // Progress never moves backwards. A lower value keeps the current percentage, while
            // the time estimate is still replaced.
            if (percentageCompleted < FirmwareUpdateProgress.PercentageCompleted)
            {
                percentageCompleted = FirmwareUpdateProgress.PercentageCompleted;
            }

            if (estimatedTimeToComplete < 0)
            {
                // Negative estimates, such as the writing phase lowering below zero one second at
                // a time, are stored as 0.
                estimatedTimeToComplete = 0;
            }

            // Create copy of current progress struct
            var updatedProgress = FirmwareUpdateProgress;

            //Update both properties 
            updatedProgress.PercentageCompleted = percentageCompleted;
            updatedProgress.EstimatedTimeToComplete = estimatedTimeToComplete;

            FirmwareUpdateProgress = updatedProgress;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Firmware update progress
        /// </summary>
        public FirmwareUpdateProgress FirmwareUpdateProgress
        {
            get
            {
                return firmwareUpdateProgress;
            }
            private set
            {
                // Values equal under the struct's == operator raise no event, so repeated
                // identical updates are silent.
                if (value != firmwareUpdateProgress)
                {
                    LogTotalTimeAndProgress();

                    // Set property to new value
                    firmwareUpdateProgress = value;

                    // Notify event handlers that the firmware update progress has changed
                    if (OnProgressChanged != null)
                    {
                        // Raised after the field is assigned, so a handler that reads
                        // FirmwareUpdateProgress sees the new value.
                        OnProgressChanged(FirmwareUpdateProgress);
                    }
                }
            }
        }

        /// <summary>
        /// Offsets are recomputed from the current weights on every read, so they follow the latest
        /// Prepare.
        /// </summary>
        private double PreparingPhaseOffset { get { return 0.0; } }
        private double WritingPhaseOffset { get { return PreparingPhaseOffset + preparingPhaseWeight; } }
        private double CompletingPhaseOffset { get { return WritingPhaseOffset + writingPhaseWeight; } }
        private double RebootingPhaseOffset { get { return CompletingPhaseOffset + completingPhaseWeight; } }

        #endregion
    }
}
