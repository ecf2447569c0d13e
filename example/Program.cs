// Does the injector's part: calls the library's entry point, then keeps the process alive until it is stopped.
InjectedLib.RPCManager.Init();
System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
