/*
 * Appends timestamped lines to five log files, one per LogType, named relative to the current
 * directory. The constructor creates the files for which FileStatus.FileIsOpen returns -1. Each
 * writer opens an append stream when that check returns 0 and otherwise writes through the stream
 * it already holds. WriteLog routes a message by type, and LogClose flushes and closes whichever
 * streams were opened.
 */
using System;
using System.IO;
using System.Text;

public class LogStream {
    //Log类型： log文件名
    public enum LogType {
        /// <summary>
        /// The constructor loops from 0 to COMMON, so COMMON must stay the last member for every
        /// file to be created.
        /// </summary>
        MISSFILE,               //miss_file.log
        CAN_NOT_OPEN,           //cannot_open.log
        CMD_FROM_SERVER,        //cmd_from_server.log
        CMD_SEND_TO_SERVER,     //cmd_send_to_server.log
        COMMON                  //common.log
    };

    private FileStream _log_Miss_FileStream;
    private FileStream _log_CNO_FileStream;
    private FileStream _log_CFS_FileStream;
    private FileStream _log_CSTS_FileStream;
    private FileStream _log_Common_FileStream;

    public LogStream() {
        for (int i = 0; i <= (int)LogType.COMMON; ++i) {
            if (FileStatus.FileIsOpen(this.generateLogFileName((LogType)i)) == -1){
                // FileMode.Create truncates an existing file of the same name, and the stream is
                // closed at once; writing streams are opened later.
                FileStream fs = new FileStream(this.generateLogFileName((LogType)i), FileMode.Create);
                fs.Close();
            }
        }
        
    }


    /// <summary>
    /// Any value outside the first four cases, including COMMON, maps to common.log.
    /// </summary>
    protected String generateLogFileName(LogType logType) {
        switch (logType) {
            case LogType.CAN_NOT_OPEN:
                return "cannot_open.log";
            case LogType.CMD_FROM_SERVER:
                return "cmd_from_server.log";
            case LogType.CMD_SEND_TO_SERVER:
                return "cmd_send_to_server.log";
            case LogType.MISSFILE:
                return "miss_file.log";
            default:
                return "common.log";
        }
    }

    protected void MissFileLog(String logString) {
        // A new append stream replaces the field only when FileIsOpen returns 0; for any other
        // result, the stream already held is used.
        if (FileStatus.FileIsOpen(this.generateLogFileName(LogType.MISSFILE)) == 0) {
            _log_Miss_FileStream = new FileStream(this.generateLogFileName(LogType.MISSFILE), FileMode.Append, FileAccess.Write);
        }

        // Each entry is the local time string, then the message with no separator, then CRLF, all
        // encoded as UTF-8.
        byte[] buf = System.Text.Encoding.UTF8.GetBytes(DateTime.Now.ToLocalTime().ToString() + logString + "\r\n");
        // There is no flush here, so bytes may stay buffered until LogClose flushes the stream.
        _log_Miss_FileStream.Write(buf, 0, buf.Length);
    }

    protected void CannotOpenLog(String logString) {
        if (FileStatus.FileIsOpen(this.generateLogFileName(LogType.CAN_NOT_OPEN)) == 0) {
            _log_CNO_FileStream = new FileStream(this.generateLogFileName(LogType.CAN_NOT_OPEN), FileMode.Append, FileAccess.Write);
        }

        byte[] buf = System.Text.Encoding.UTF8.GetBytes(DateTime.Now.ToLocalTime().ToString() + logString + "\r\n");
        _log_CNO_FileStream.Write(buf, 0, buf.Length);
    }

    protected void CommandFromServerLog(String logString) {
        if (FileStatus.FileIsOpen(this.generateLogFileName(LogType.CMD_FROM_SERVER)) == 0) {
            _log_CFS_FileStream = new FileStream(this.generateLogFileName(LogType.CMD_FROM_SERVER), FileMode.Append, FileAccess.Write);
        }

        byte[] buf = System.Text.Encoding.UTF8.GetBytes(DateTime.Now.ToLocalTime().ToString() + logString + "\r\n");
        _log_CFS_FileStream.Write(buf, 0, buf.Length);
    }

    protected void CommandSendToServerLog(String logString) {
        if (FileStatus.FileIsOpen(this.generateLogFileName(LogType.CMD_SEND_TO_SERVER)) == 0) {
            _log_CSTS_FileStream = new FileStream(this.generateLogFileName(LogType.CMD_SEND_TO_SERVER), FileMode.Append, FileAccess.Write);
        }
        byte[] buf = System.Text.Encoding.UTF8.GetBytes(DateTime.Now.ToLocalTime().ToString() + logString + "\r\n");
        _log_CSTS_FileStream.Write(buf, 0, buf.Length);
    }

    protected void CommonLog(String logString) {
        if (FileStatus.FileIsOpen(this.generateLogFileName(LogType.COMMON)) == 0) {
            _log_Common_FileStream = new FileStream(this.generateLogFileName(LogType.COMMON), FileMode.Append, FileAccess.Write);
        }

        byte[] buf = System.Text.Encoding.UTF8.GetBytes(DateTime.Now.ToLocalTime().ToString() + logString + "\r\n");
        _log_Common_FileStream.Write(buf, 0, buf.Length);
    }


    /// <summary>
    /// Unmatched types go to CommonLog, in line with generateLogFileName's default.
    /// </summary>
    public void WriteLog(LogType logtype, string logString) {
        switch (logtype) {
            case LogType.MISSFILE:
                MissFileLog(logString);
                break;
            case LogType.CAN_NOT_OPEN:
                CannotOpenLog(logString);
                break;
            case LogType.CMD_FROM_SERVER:
                CommandFromServerLog(logString);
                break;
            case LogType.CMD_SEND_TO_SERVER:
                CommandSendToServerLog(logString);
                break;
            default:
                CommonLog(logString);
                break;
        }
    }

    public void LogClose() {
        // Only streams that were opened are flushed and closed; a type never written has a null
        // field.
        if (_log_Miss_FileStream != null) {
            _log_Miss_FileStream.Flush();
            _log_Miss_FileStream.Close();
        }
        if (_log_CNO_FileStream != null) {
            _log_CNO_FileStream.Flush();
            _log_CNO_FileStream.Close();
        }
        if (_log_CFS_FileStream != null) {
            _log_CFS_FileStream.Flush();
            _log_CFS_FileStream.Close();
        }
        if (_log_CSTS_FileStream != null) {
            _log_CSTS_FileStream.Flush();
            _log_CSTS_FileStream.Close();
        }
        if (_log_Common_FileStream != null) {
            _log_Common_FileStream.Flush();
            _log_Common_FileStream.Close();
        }


    }
}
