// Stand-in for the host program: a drawing database with its layers and open-close transactions.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead,
        ForWrite
    }

    public class LayerTableRecord
    {
        public LayerTableRecord(string strName)
        {
            Name = strName;
        }
        public string Name { get; set; }
    }

    public class Database
    {
        public Database()
        {
            Layers = new List<LayerTableRecord>();
            TransactionManager = new TransactionManager(this);
        }
        public List<LayerTableRecord> Layers { get; private set; }
        /// <summary>Id of the current layer: its index in Layers.</summary>
        public int Clayer { get; set; }
        public TransactionManager TransactionManager { get; private set; }
    }

    public class TransactionManager
    {
        Database m_oDatabase;
        internal TransactionManager(Database oDatabase)
        {
            m_oDatabase = oDatabase;
        }
        public Transaction StartOpenCloseTransaction()
        {
            return new Transaction(m_oDatabase);
        }
    }

    public class Transaction : IDisposable
    {
        Database m_oDatabase;
        internal Transaction(Database oDatabase)
        {
            m_oDatabase = oDatabase;
        }
        /// <summary>
        /// This takes a layer index and can return only layers; AutoCAD's GetObject takes an
        /// ObjectId and opens any object in the database.
        /// </summary>
        public object GetObject(int nId, OpenMode eMode)
        {
            if (nId < 0 || nId >= m_oDatabase.Layers.Count)
            {
                throw new Autodesk.AutoCAD.Runtime.Exception("eInvalidObjectId");
            }
            return m_oDatabase.Layers[nId];
        }
        public void Commit()
        {
        }
        public void Dispose()
        {
        }
    }
}
