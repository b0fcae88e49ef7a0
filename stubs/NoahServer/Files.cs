// Stand-in for the NOAH server's file and administration part: files kept on the server (in a folder of their own
// beside the data file), the engine's file commands, new storages, the database interface and validation files.
using System;
using System.Collections.Generic;
using System.IO;
using NoahServerLib;
using NoahSystemCS_SharedLib;

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        byte[] ReadServerFile(int Cookie, string ServerPath, long Position, int Count, out long Length);
        long WriteServerFile(int Cookie, string ServerPath, FileMode Mode, long Position, byte[] Data);
        object Noah4EngineCommand(int Cookie, Noah4EngineCommandEnum Cmd, object Data);
        void PutNewStorage(int Cookie, string StgName);
        void RegisterDatabaseInterface(int Cookie, string File);
        void PutValidationFiles(int Cookie, byte[] Data);
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        private readonly string m_FilesDir;
        private readonly List<string> m_Storages = new List<string>();
        private string m_DbAssemblyName;

        private string ServerFile(string ServerPath)
        {
            string f = Path.Combine(m_FilesDir, ServerPath.Replace('\\', '/').TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            return f;
        }

        public byte[] ReadServerFile(int Cookie, string ServerPath, long Position, int Count, out long Length)
        {
            using (var fs = new FileStream(ServerFile(ServerPath), FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Length = fs.Length;
                fs.Position = Position;
                byte[] ba = new byte[Math.Max(0, Math.Min(Count, Length - Position))];
                fs.Read(ba, 0, ba.Length);
                return ba;
            }
        }

        public long WriteServerFile(int Cookie, string ServerPath, FileMode Mode, long Position, byte[] Data)
        {
            long end;
            using (var fs = new FileStream(ServerFile(ServerPath), Mode, FileAccess.Write))
            {
                if (Mode != FileMode.Append)
                    fs.Position = Position;
                fs.Write(Data, 0, Data.Length);
                end = fs.Position;
            }
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.ServerFileUpdated, SenderCookie = Cookie, Text = ServerPath });
            return end;
        }

        public object Noah4EngineCommand(int Cookie, Noah4EngineCommandEnum Cmd, object Data)
        {
            string[] p = (string[])Data;
            switch (Cmd)
            {
                case Noah4EngineCommandEnum.FileDelete:
                    File.Delete(ServerFile(p[0]));
                    break;
                case Noah4EngineCommandEnum.FileCopy:
                    File.Copy(ServerFile(p[0]), ServerFile(p[1]), true);
                    break;
                case Noah4EngineCommandEnum.FileMove:
                    File.Move(ServerFile(p[0]), ServerFile(p[1]));
                    break;
                default:
                    throw new NotSupportedException(Cmd.ToString());
            }
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.ServerFileUpdated, SenderCookie = Cookie, Text = p[p.Length - 1] });
            return null;
        }

        public void PutNewStorage(int Cookie, string StgName)
        {
            lock (Sync)
                m_Storages.Add(StgName);
        }

        public void RegisterDatabaseInterface(int Cookie, string File)
        {
            m_DbAssemblyName = Path.GetFileNameWithoutExtension(File);
        }

        public void PutValidationFiles(int Cookie, byte[] Data)
        {
            File.WriteAllBytes(ServerFile("ValidationFiles.zip"), Data);
        }
    }
}
