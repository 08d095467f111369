using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.XPath;

namespace LANVARIO.Ogc.Ows.Client
{
    /// <summary>
    /// Summary description for OperationsMetadata.
    /// </summary>
    public class OperationsMetadata:ICloneable
    {
        private LanvarioExtendedCapabilities _extendedCapabilities;
        /// <summary>
        /// A wrapper for the private List of operations
        /// </summary>
        public ReadOnlyCollection<Operation> Operations
        {
            // Each call wraps the live list, so the returned view reflects operations added after
            // it was taken, but callers cannot add or remove through it.
            get { return new ReadOnlyCollection<Operation>(_operations); }
        }
        /// <summary>
        /// Add an operation to the private List of supported operations
        /// </summary>
        /// <param name="value">Operation to add to supported list</param>
        internal void AddOperation(Operation value)
        {
            // No duplicate or null check; the same operation can be listed more than once, and
            // order of addition is kept.
            _operations.Add(value);
        }
        /// <summary>
        /// Wrapper for the Parameters portion of the OperationsMetadata
        /// </summary>
        public ReadOnlyCollection<NamedWithValues> Parameters
        {
            get { return new ReadOnlyCollection<NamedWithValues>(_parameters); }
        }
        /// <summary>
        /// Helper for select reader in metadata xml.
        /// </summary>
        internal List<NamedWithValues> ParametersInternal
        {
            // Returns the mutable list itself, so internal readers can add parameters that the
            // public read-only view then shows.
            get { return _parameters; }
        }
        /// <summary>
        /// Wrapper for the Constraints portion of the OperationsMetadtata section
        /// </summary>
        public ReadOnlyCollection<NamedWithValues> Constraints
        {
            get { return new ReadOnlyCollection<NamedWithValues>(_constraints); }
        }
        /// <summary>
        /// Helper for select reader in metadata xml.
        /// </summary>
        internal List<NamedWithValues> ConstraintsInternal
        {
            // Returns the mutable list itself, unlike Constraints, which only wraps it.
            get { return _constraints; }
        }

        /// <summary>
        /// Wrapper for the LanvarioExtendedCapabilities portion of the OperationsMetadtata section
        /// </summary>
        public LanvarioExtendedCapabilities LanvarioExtendedCapabilities
        {
            get { return _extendedCapabilities; }
            set { _extendedCapabilities = value; }
        }

        private List<Operation> _operations = new List<Operation>();
        private List<NamedWithValues> _parameters = new List<NamedWithValues>();
        private List<NamedWithValues> _constraints = new List<NamedWithValues>();

        public OperationsMetadata()
        {
        }


        #region ICloneable Members

        /// <summary>
        /// Shallow copy: the new lists are separate, but the Operation and NamedWithValues objects
        /// are shared with the original. LanvarioExtendedCapabilities is not carried over and stays
        /// null in the copy.
        /// </summary>
        public object Clone()
        {
            OperationsMetadata copy = new OperationsMetadata();

            foreach (Operation op in this.Operations)
                copy.AddOperation(op);

            // Parameters and Constraints are read-only views, so AddRange copies their current
            // items into the copy's own lists.
            copy.ParametersInternal.AddRange(Parameters);
            copy.ConstraintsInternal.AddRange(Constraints);
            return copy;
        }

        #endregion

    }
}
