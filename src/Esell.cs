/*
 * Drives the eSellerate COM controller for three licensing actions: buying the product, activating
 * a serial number online, and activating one manually. Each public method builds a fresh
 * controller, makes one call, maps the returned code to a modal error box, and returns that same
 * code to the caller. Only a purchase that returns 0 records the unlocked mode itself, through
 * SettingsUtil; the two activation paths leave that to whoever reads their 0 result. The methods
 * share no state beyond the message strings, so they can be called in any order and repeatedly.
 */
using System;

namespace ReminderForwarding
{
    /// <summary>
    /// Holds no controller between calls: every method creates and drops its own eSellerate
    /// instance, so one instance of this class can be reused for any number of calls.
    /// </summary>
    public class Esell
    {
        private const string ACTIVATION_TITLE = "Reminder Forwarding Instant Activation";
        private const string SUPPORT_URL = "www.vendor-support.example";
        /// <summary>
        /// Ends with a line break so the appended error code or exception message shows on its own
        /// line, e.g. "...with the following error code:" followed by "(Error = -25002)" on the
        /// next line.
        /// </summary>
        private string ACTIVATION_FAILED = "Product activation for Reminder Forwarding failed." + Environment.NewLine
            + "Please contact support at " + SUPPORT_URL + " with the following error code: " + Environment.NewLine;

        public Esell()
        {
        }

        /// <summary>
        /// Returns the controller's code unchanged: 0 on success, a negative code otherwise, and -1
        /// if the controller call throws before a code is assigned.
        /// </summary>
        public int Purchase()
        {
            // Create an instance of the eSellerate COM controller
            ESELLERATECONTROL350Lib.eSellerClass eSeller = new ESELLERATECONTROL350Lib.eSellerClass();
            // Starts at -1 so an exception from the controller call makes the method report the
            // same code as an incomplete purchase.
            int iResult = -1;
            try
            {
                // Call the Purchase method of the COM controller
                iResult = eSeller.Purchase("YOUR_PUBLISHER_ID", "YOUR_SKU_ID", null, "http://www.vendor-support.example", ACTIVATION_TITLE, "Instant activation is quick and easy.  You will not have to re-install this software.", 0, null, null, null, null, null);
                // Each code that has a message shows one modal box and blocks until the user
                // dismisses it; the code is still returned afterwards, so callers can tell which
                // failure occurred.
                switch (iResult)
                {
                    case -2:
                        System.Windows.Forms.MessageBox.Show("The eSellerate Purchase engine was not found!", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -1:
                        System.Windows.Forms.MessageBox.Show("Your purchase of Reminder Forwarding Professional did not complete successfully", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    // Most -2500x codes share the generic failure text with the code appended; for
                    // -25003 the box reads the generic text, then "(Error = -25003)" on its own
                    // line.
                    case -25000:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25000)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25001:
                        // -25001 alone gets its own wording, telling the user to recheck the
                        // serial number and retry later instead of contacting support.
                        System.Windows.Forms.MessageBox.Show("Product activation for Reminder Forwarding failed. Our server may not have finished processing your order yet."
                            + Environment.NewLine + "Please recheck your serial number and try again in a few minutes." + Environment.NewLine + "(Error = -25001)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25002:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25002)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25003:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25003)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25004:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25004)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25005:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25005)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25009:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25009)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case 0:
                        // success
                        SettingsUtil.SetAppModeKey("AM", "F");
                        break;
                    // These codes, and -3, are returned silently with no message box, as is any
                    // code not listed in the switch.
                    case -25008:
                        break;
                    case -25007:
                        break;
                    case -25006:
                        break;
                    case -3:
                        break;
                }
            }
            catch (Exception exc)
            {
                // Also reached if showing a box or SettingsUtil throws; then iResult already holds
                // the controller's code, and that code is what gets returned.
                System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + exc.Message, ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            finally
            {
                // Only drops the local reference; release of the underlying COM object is left to
                // the runtime.
                eSeller = null;
            }

            return iResult;
        }

        /// <summary>
        /// Online activation of a serial number; the string is passed to the controller unchanged,
        /// with no check here for null or empty input.
        /// </summary>
        public int Activate(string serialNumber)
        {
            // Create an instance of the eSellerate COM controller
            ESELLERATECONTROL350Lib.eSellerClass eSeller = new ESELLERATECONTROL350Lib.eSellerClass();
            // Same -1 default as Purchase, so an exception from the controller call also returns
            // -1.
            int iResult = -1;
            try
            {
                // Call the ActivateSerialNumber method of the COM controller
                iResult = eSeller.ActivateSerialNumber("YOUR_PUBLISHER_ID", "YOUR_ACTIVATION_ID", serialNumber,1);
                // Same code-to-message mapping as Purchase, except that the -1 text omits
                // "Professional".
                switch (iResult)
                {
                    case -2:
                        System.Windows.Forms.MessageBox.Show("The eSellerate Purchase engine was not found!", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -1:
                        System.Windows.Forms.MessageBox.Show("Your purchase of Reminder Forwarding did not complete successfully", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25000:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25000)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25001:
                        System.Windows.Forms.MessageBox.Show("Product activation for Reminder Forwarding failed. Our server may not have finished processing your order yet."
                            + Environment.NewLine + "Please recheck your serial number and try again in a few minutes." + Environment.NewLine + "(Error = -25001)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25002:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25002)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25003:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25003)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25004:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25004)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25005:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25005)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25009:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25009)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case 0:
                        // success
                        iResult = 0;
                        break;
                    // Silent codes, returned to the caller unchanged without any message.
                    case -25008:
                        break;
                    case -25007:
                        break;
                    case -25006:
                        break;
                    case -3:
                        break;
                }
            }
            catch (Exception exc)
            {
                // The exception's message follows the generic failure text on a new line, and -1
                // is returned unless a code was already assigned.
                System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + exc.Message, ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            finally
            {
                eSeller = null;
            }
            // Callers compare against 0; every other value, shown or silent, means the serial was
            // not activated.
            return iResult;
        }

        /// <summary>
        /// Manual counterpart of Activate with the same messages, the same -1 default and the same
        /// rule that only a returned 0 means success.
        /// </summary>
        public int ManuallyActivate(string serialNumber)
        {
            // Create an instance of the eSellerate COM controller
            ESELLERATECONTROL350Lib.eSellerClass eSeller = new ESELLERATECONTROL350Lib.eSellerClass();
            int iResult = -1;
            try
            {
                // Call the ManualActivateSerialNumber method of the COM controller
                iResult = eSeller.ManualActivateSerialNumber("YOUR_PUBLISHER_ID", "YOUR_ACTIVATION_ID", serialNumber, "Activate Reminder Forwarding", "");
                // Mapping identical to Activate, including the silent codes and the -25001 retry
                // message.
                switch (iResult)
                {
                    case -2:
                        System.Windows.Forms.MessageBox.Show("The eSellerate Purchase engine was not found!", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -1:
                        System.Windows.Forms.MessageBox.Show("Your purchase of Reminder Forwarding did not complete successfully", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25000:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25000)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25001:
                        System.Windows.Forms.MessageBox.Show("Product activation for Reminder Forwarding failed. Our server may not have finished processing your order yet."
                            + Environment.NewLine + "Please recheck your serial number and try again in a few minutes." + Environment.NewLine + "(Error = -25001)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25002:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25002)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25003:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25003)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25004:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25004)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25005:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25005)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case -25009:
                        System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + "(Error = -25009)", ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        break;
                    case 0:
                        // success
                        iResult = 0;
                        break;
                    case -25008:
                        break;
                    case -25007:
                        break;
                    case -25006:
                        break;
                    case -3:
                        break;
                }
            }
            catch (Exception exc)
            {
                // Same handling as the other methods: generic text plus the exception message, one
                // modal box.
                System.Windows.Forms.MessageBox.Show(ACTIVATION_FAILED + exc.Message, ACTIVATION_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            finally
            {
                eSeller = null;
            }
            // Returns the controller's code, or -1 when the call threw before assigning one.
            return iResult;
        }
    }
}
