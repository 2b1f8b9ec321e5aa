/*
 * Runs a PowerShell script in a fresh local runspace and reads its result as XML. The pipeline
 * output is joined into one string. The root's status element gives a numeric code and
 * description, and the variable entries under its output element become name/value pairs. Status
 * and Output carry script results only after Run, and Output stays null unless an output element
 * was found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Xml.Linq;
using MiveRel.Utils.Log;

namespace MiveRel.ClusterService
{
	internal class SwPowerShellScriptStatus
	{
		private readonly int _code;
		private readonly string _description;

		public int Code
		{
			get
			{
				return _code;
			}
		}

		public string Description
		{
			get
			{
				return _description;
			}
		}

		public SwPowerShellScriptStatus(int code, string description)
		{
			_code = code;
			_description = description;
		}

		/// <summary>
		/// Only code 0 counts as success.
		/// </summary>
		public bool Success()
		{
			return _code == 0;
		}
	}

	internal class SwPowerShellScriptOutput
	{
		private readonly Dictionary<string, string> _elements = new Dictionary<string, string>();

		public Dictionary<string, string> GetElements()
		{
			return _elements;
		}

		public void Add(string name, string value)
		{
			_elements.Add(name, value);
		}
	}

	internal class SwPowerShellScript
	{
		private readonly string _script;
		/// <summary>
		/// Until Run parses a result, Status reports failure code 1.
		/// </summary>
		private SwPowerShellScriptStatus _status = new SwPowerShellScriptStatus(1, @"Result is empty.");
		private SwPowerShellScriptOutput _output;

		public SwPowerShellScriptStatus Status
		{
			get
			{
				return _status;
			}
		}

		public SwPowerShellScriptOutput Output
		{
			get
			{
				return _output;
			}
		}

		public SwPowerShellScript(string script)
		{
			_script = script;
		}

		public SwPowerShellScriptStatus Run()
		{
			// Both the session and its runspace are disposed here; the null-conditional keeps the
			// second using valid when session creation failed.
			using (PowerShell powerShellSession = CreatePowerShellSession())
			using (powerShellSession?.Runspace)
			{
				if (powerShellSession == null)
				{
					LogManager.GetLogger().Error(@"Failed to create PowerShell session at local host.");
					return new SwPowerShellScriptStatus(1, @"Failed to create PowerShell session at local host.");
				}

				powerShellSession.AddScript(_script);
				var powerShellOutput = powerShellSession.Invoke();

				// An empty pipeline returns a failure status but leaves Status unchanged.
				if (powerShellOutput.Count == 0)
				{
					LogManager.GetLogger().Error(@"PowerShell script returned empty result.");
					return new SwPowerShellScriptStatus(1, @"Result is empty.");
				}

				// Objects are concatenated with no separator, so the pieces must together form one
				// XML document.
				string out_strings = "";
				foreach (PSObject result in powerShellOutput)
				{
					out_strings += result.ToString();
				}

				_status = ParseScriptOutput(out_strings);
			}

			return _status;
		}

		private static PowerShell CreatePowerShellSession()
		{
			try
			{
				// Run disposes this runspace along with the PowerShell instance.
				Runspace runspace = RunspaceFactory.CreateRunspace();
				runspace.Open();
				PowerShell powerShellInstance = PowerShell.Create();
				powerShellInstance.Runspace = runspace;
				return powerShellInstance;
			}
			catch (Exception exception)
			{
				LogManager.GetLogger().Error(@"Failed to create power-shell session");
				LogManager.GetLogger().Error(exception);
				return null;
			}
		}

		private SwPowerShellScriptStatus ParseScriptOutput(string scriptOutput)
		{
			// Used when the root has no status element, so any XML without one reads as failure.
			SwPowerShellScriptStatus scriptStatus = new SwPowerShellScriptStatus(1, @"Result not readable.");

			// Output that is not well-formed XML throws here, and Run does not catch it.
			XDocument vXDocument = XDocument.Load(new StringReader(scriptOutput));

			if (vXDocument.Root != null)
			{
				XElement status = vXDocument.Root.Element("status");
				if (status != null)
				{
					int statusCode;
					// A missing or non-integer code attribute returns failure at once, skipping
					// the output element.
					if (!int.TryParse((string)status.Attribute("code"), out statusCode))
					{
						LogManager.GetLogger().Error(@"Failed to parse PowerShell script result. Result not readable.");
						return new SwPowerShellScriptStatus(1, @"Result not readable.");
					}

					scriptStatus = new SwPowerShellScriptStatus(statusCode, (string)status.Attribute("description"));
				}

				if (vXDocument.Root.Element("output") != null)
				{
					_output = new SwPowerShellScriptOutput();
					foreach (XElement element in vXDocument.Root.Element("output").Elements("variable"))
					{
						// A variable without a name, or a repeated name, makes Dictionary.Add
						// throw.
						_output.Add((string)element.Attribute("name"), (string)element.Attribute("value"));
					}
				}
			}

			return scriptStatus;
		}
	}
}
