/*
 * Callback type that takes a single Dbase response object.
 */
using Swift.Lib;
public delegate void RpcRequestCallback(Dbase response);
